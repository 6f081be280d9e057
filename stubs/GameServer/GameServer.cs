// Stands in for the game's HTTP server (exchange codes, login awards, logs and the arena), which cannot be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// A small HTTP server on loopback that answers the paths NetManager posts to. Each answer is
/// computed from the request ("kwargs=" followed by JSON) and the server's own state: the exchange
/// codes it was started with, who used which code, who claimed the login award on which day, the
/// arena ranks and the logs it received.
/// </summary>
public static class GameServer
{
    private class Code
    {
        public string strKind;
        public DateTime expiry;
        public Dictionary<string, int> props = new Dictionary<string, int>();
        public string strUsedBy;
    }

    private class Claim
    {
        public DateTime lastDay = DateTime.MinValue;
        public int iTimes;
    }

    private static HttpListener listener;
    private static string strBase;
    private static readonly object locker = new object();
    private static Dictionary<string, Code> codes = new Dictionary<string, Code>();
    private static HashSet<string> usedKinds = new HashSet<string>();
    private static Dictionary<string, Claim> claims = new Dictionary<string, Claim>();
    private static SortedDictionary<int, string> ranks = new SortedDictionary<int, string>();

    /// <summary>
    /// The logs received on send_log, in order.
    /// </summary>
    public static List<JsonData> Logs = new List<JsonData>();

    /// <summary>
    /// Starts answering at baseUrl (ending with '/'). Each code is "CODE KIND EXPIRY PROPS", e.g.
    /// "GIFT888 A 2099-12-31 1001:2,1:500": a player may use one code of a kind, each code once.
    /// </summary>
    public static void Start(string baseUrl, params string[] exchangeCodes)
    {
        Stop();
        lock (locker)
        {
            codes.Clear();
            usedKinds.Clear();
            claims.Clear();
            ranks.Clear();
            Logs.Clear();
            foreach (string line in exchangeCodes)
            {
                string[] parts = line.Split(' ');
                Code code = new Code();
                code.strKind = parts[1];
                code.expiry = DateTime.Parse(parts[2]);
                foreach (string prop in parts[3].Split(','))
                {
                    string[] idCount = prop.Split(':');
                    code.props[idCount[0]] = int.Parse(idCount[1]);
                }
                codes[parts[0]] = code;
            }
        }
        strBase = new Uri(baseUrl).AbsolutePath;
        listener = new HttpListener();
        listener.Prefixes.Add(baseUrl);
        listener.Start();
        Thread thread = new Thread(Serve);
        thread.IsBackground = true;
        thread.Start(listener);
    }

    public static void Stop()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
    }

    private static void Serve(object state)
    {
        HttpListener own = (HttpListener)state;
        while (own.IsListening)
        {
            // A request cut off (Stop closes the listener with it, or the game gave up) goes unanswered.
            try
            {
                Reply(own.GetContext());
            }
            catch (Exception)
            {
            }
        }
    }

    private static void Reply(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string path = context.Request.Url.AbsolutePath.Substring(strBase.Length);
        string answer;
        lock (locker)
        {
            answer = Answer(path, body);
        }
        Console.Error.WriteLine("GameServer " + path + " " + body + " -> " + answer);
        context.Response.StatusCode = answer == null ? 404 : 200;
        byte[] bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private static string Answer(string path, string body)
    {
        JsonData args;
        try
        {
            args = JsonMapper.ToObject(body.Substring(body.IndexOf('=') + 1));
        }
        catch (Exception)
        {
            return "{\"result\":-1}";
        }
        switch (path)
        {
        case "use_sncode/":
            return UseCode(Field(args, "sncode"), Field(args, "playerid"), Field(args, "empty_bags"));
        case "get_award/":
            return LoginAward(Field(args, "playerid"));
        case "verify_award/":
            return VerifyAward(Field(args, "playerid"), Field(args, "reset_flag"));
        case "send_log/":
            Logs.Add(args);
            return "{\"result\":" + (Field(args, "token") == null ? -1 : 0) + "}";
        case "pvp/login/":
            // The special (night) flag: 22:00 to 6:00 server time.
            int iHour = DateTime.Now.Hour;
            return Field(args, "str_playerid") == null ? "{\"result\":-1}"
                : "{\"result\":0,\"jian_ge\":300,\"te_shu\":" + (iHour >= 22 || iHour < 6 ? 1 : 0) + "}";
        case "pvp/get_award/":
            // Arena awards are handed out at 21:00; the answer is the seconds until then.
            DateTime next = DateTime.Today.AddHours(21);
            if (next <= DateTime.Now)
            {
                next = next.AddDays(1);
            }
            return "{\"result\":0,\"lingjiang_time\":" + (int)(next - DateTime.Now).TotalSeconds + "}";
        case "pvp/update_rank/":
            return UpdateRank(args);
        case "pvp/get_playerid/":
            return Opponents(args);
        }
        return null;
    }

    private static string Field(JsonData args, string name)
    {
        if (!args.IsObject || !args.ContainsKey(name) || args[name] == null)
        {
            return null;
        }
        return args[name].ToString();
    }

    private static string UseCode(string strCode, string strPlayer, string strBags)
    {
        int iBags;
        if (strCode == null || strPlayer == null || !int.TryParse(strBags, out iBags))
        {
            return "{\"result\":-1}";
        }
        Code code;
        if (!codes.TryGetValue(strCode, out code))
        {
            return "{\"result\":-6}";
        }
        if (code.expiry < DateTime.Today)
        {
            return "{\"result\":-4}";
        }
        if (code.strUsedBy != null)
        {
            return "{\"result\":-3}";
        }
        if (usedKinds.Contains(strPlayer + " " + code.strKind))
        {
            return "{\"result\":-5}";
        }
        if (code.props.Count > iBags)
        {
            return "{\"result\":-7}";
        }
        code.strUsedBy = strPlayer;
        usedKinds.Add(strPlayer + " " + code.strKind);
        JsonData props = new JsonData();
        props.SetJsonType(JsonType.Object);
        foreach (KeyValuePair<string, int> kvp in code.props)
        {
            props[kvp.Key] = kvp.Value;
        }
        return "{\"result\":0,\"jiang_lis\":" + props.ToJson() + "}";
    }

    private static Claim GetClaim(string strPlayer)
    {
        Claim claim;
        if (!claims.TryGetValue(strPlayer, out claim))
        {
            claim = new Claim();
            claims[strPlayer] = claim;
        }
        return claim;
    }

    private static string LoginAward(string strPlayer)
    {
        if (strPlayer == null)
        {
            return "{\"result\":-1}";
        }
        Claim claim = GetClaim(strPlayer);
        if (claim.lastDay == DateTime.Today)
        {
            return "{\"result\":-3,\"lingqu_times\":" + claim.iTimes + "}";
        }
        claim.lastDay = DateTime.Today;
        claim.iTimes++;
        return "{\"result\":0,\"lingqu_times\":" + claim.iTimes + "}";
    }

    private static string VerifyAward(string strPlayer, string strReset)
    {
        if (strPlayer == null)
        {
            return "{\"result\":-1}";
        }
        Claim claim = GetClaim(strPlayer);
        // On the first check of a session a missed day breaks the run of login days.
        if (strReset == "1" && claim.lastDay < DateTime.Today.AddDays(-1))
        {
            claim.iTimes = 0;
        }
        return "{\"result\":0,\"lingqu_times\":" + claim.iTimes + ",\"has_get\":" + (claim.lastDay == DateTime.Today ? 1 : 0) + "}";
    }

    private static string UpdateRank(JsonData args)
    {
        if (!args.IsObject || !args.ContainsKey("player_ranks"))
        {
            return "{\"result\":-1}";
        }
        foreach (string strPlayer in args["player_ranks"].Keys)
        {
            List<int> old = new List<int>();
            foreach (KeyValuePair<int, string> kvp in ranks)
            {
                if (kvp.Value == strPlayer)
                {
                    old.Add(kvp.Key);
                }
            }
            old.ForEach(r => ranks.Remove(r));
            ranks[int.Parse(args["player_ranks"][strPlayer].ToString())] = strPlayer;
        }
        return "{\"result\":0}";
    }

    private static string Opponents(JsonData args)
    {
        if (!args.IsObject || !args.ContainsKey("player_ids"))
        {
            return "{\"result\":-1}";
        }
        // "0" is the asking player; every other entry asks for another player at that rank, or a robot.
        JsonData ids = new JsonData();
        ids.SetJsonType(JsonType.Object);
        foreach (string key in args["player_ids"].Keys)
        {
            if (key == "0")
            {
                continue;
            }
            int iRank;
            string strId;
            int.TryParse(args["player_ids"][key].ToString(), out iRank);
            if (!ranks.TryGetValue(iRank, out strId) || strId == args["player_ids"]["0"].ToString())
            {
                strId = "robot" + iRank;
            }
            ids[key] = strId;
        }
        return "{\"result\":0,\"player_ids\":" + ids.ToJson() + "}";
    }
}
