using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The server calls of NetManager as Control sets it up, against the server stand-in, and the
/// messages and signature they rest on.
/// </summary>
public class NetTests
{
    private const string OK = "确  定";

    private static readonly string[] CODES = { "GIFT888 A 2099-12-31 1001:2,1:500", "GIFT999 A 2099-12-31 2:50",
                                               "OLD2013 B 2013-12-31 1:100" };

    // A lobby with a fresh server state (no code used, no award claimed), once the game login of
    // the start is answered (requests are refused while one runs).
    private static void Lobby()
    {
        GameServer.Start(Config.serverUrl, CODES);
        Play.NewGame();
        Play.SkipStory();
        for (int i = 0; i < 300 && Control.netManager.isReq; i++)
        {
            Thread.Sleep(10);
            Play.Frames(1);
        }
    }

    // Waits (in real time, as the request runs on a worker thread) for the wait window the
    // request opens, checks it opened, then runs frames until its answer closed it.
    private static void Request(System.Action call)
    {
        call();
        for (int i = 0; i < 500 && Control.guiManager.FindGUI(6) == null; i++)
            Thread.Sleep(10);
        // A quick answer may close it within the next frame, so it is checked before any frame.
        Assert.NotNull(Control.guiManager.FindGUI(6));
        for (int i = 0; i < 200 && Control.guiManager.FindGUI(6) != null; i++)
        {
            Thread.Sleep(10);
            Play.Frames(1);
        }
        // Closed within 200 frames (under 7 s), so by the answer, not by the 10 s limit.
        Assert.Null(Control.guiManager.FindGUI(6));
        Play.Frames(1);
    }

    private static void Shows(string message)
    {
        Assert.True(Play.Has(message), "no \"" + message + "\":\n" + EngineLoop.ScreenText());
        Assert.True(Play.Has("提示"));
        Play.ClickText(OK);
        Play.Frames(2);
        Assert.False(Play.Has(message));
    }

    [Fact]
    public void ExchangeCode_GrantsItsPropsOnce_AndRefusals_ShowTheirMessage()
    {
        Lobby();
        int iCoins = PlayerManager.currRecord.Coins;
        int iProps = PropsManager.GetPropsCount(1001);

        Request(() => Control.netManager.A_E("GIFT888"));
        Assert.Equal(iCoins + 500, PlayerManager.currRecord.Coins);
        Assert.Equal(iProps + 2, PropsManager.GetPropsCount(1001));
        Assert.False(Play.Has("提示"));

        Request(() => Control.netManager.A_E("GIFT888"));
        Shows("该兑换码未激活或已被使用");
        Request(() => Control.netManager.A_E("GIFT999"));
        Shows("该类型兑换码使用次数已用完");
        Request(() => Control.netManager.A_E("OLD2013"));
        Shows("该兑换码已过期");
        Request(() => Control.netManager.A_E("NOSUCH1"));
        Shows("无效兑换码");
        Assert.Equal(iCoins + 500, PlayerManager.currRecord.Coins);
    }

    [Fact]
    public void LoginAward_OnceADay_AwardCheck_AndArena_AreAnswered()
    {
        Lobby();
        Request(() => Control.netManager.A_GL());
        Assert.False(Play.Has("提示"));
        Request(() => Control.netManager.A_GL());
        Shows("已经获取过当天奖励,请勿重复领取!");
        Request(() => Control.netManager.A_CLD(true));
        Assert.False(Play.Has("提示"));

        // The arena requests; A_AI's answer closes its wait window like the others.
        Request(() => Control.netManager.A_AFR(3));
        Request(() => Control.netManager.A_AI("\"1\":3,\"2\":4"));
        Request(() => Control.netManager.A_AAG());
        Assert.False(Play.Has("提示"));
    }

    [Fact]
    public void GameLoginAnswer_SetsTheNightFlag()
    {
        Lobby();
        NetManager.NetReq req = new NetManager.NetReq(NetManager.NetReq.GAME_LOGIN);
        req.isNightTime = !NetManager.InNight;
        Control.netManager.A_HCB(req);
        Assert.Equal(req.isNightTime, NetManager.InNight);
    }

    [Fact]
    public void WithoutServer_CannotConnectShows_AndTheWaitEnds()
    {
        Lobby();
        GameServer.Stop();
        try
        {
            Request(() => Control.netManager.A_GL());
            Shows("无法连接服务器，请检查网络设置");
            Request(() => Control.netManager.A_CLD(false));
            Shows("无法连接服务器，请检查网络设置");

            // A failed exchange or arena award is handed on too: the answer closes the wait.
            Request(() => Control.netManager.A_E("GIFT888"));
            Shows("服务器错误");
            Request(() => Control.netManager.A_AAG());
            Assert.False(Play.Has("提示"));
        }
        finally
        {
            GameServer.Start(Config.serverUrl, CODES);
        }
    }

    [Fact]
    public void ResultCodes_ShowTheMatchingMessage()
    {
        Lobby();
        (int, int, string)[] cases =
        {
            (NetManager.NetReq.EXCHANGE, -1, "请求错误"),
            (NetManager.NetReq.EXCHANGE, -2, "服务器错误"),
            (NetManager.NetReq.EXCHANGE, -7, "背包空闲位置不足!"),
            (NetManager.NetReq.GET_LOGIN_AWARD, -1, "客户端请求参数错误"),
            (NetManager.NetReq.GET_LOGIN_AWARD, -2, "无法连接服务器，请重试"),
            (NetManager.NetReq.VERIFY_AWARD, -2, "无法连接服务器，请重试"),
            (NetManager.NetReq.GAME_LOGIN, -3, "无法连接服务器，请检查网络设置"),
        };
        foreach ((int iType, int iResult, string strMessage) in cases)
        {
            NetManager.NetReq req = new NetManager.NetReq(iType);
            req.iResult = iResult;
            Control.netManager.A_HCB(req);
            Play.Frames(1);
            Shows(strMessage);
        }
    }

    private static uint Murmur(byte[] key, uint seed)
    {
        MethodInfo murmur = typeof(NetManager).GetMethod("MurmurHash", BindingFlags.NonPublic | BindingFlags.Static);
        return (uint)murmur.Invoke(null, new object[] { key, seed });
    }

    private static uint FinalMix(uint h)
    {
        uint m = 0x5bd1e995;
        h ^= h >> 13;
        h *= m;
        return h ^ (h >> 15);
    }

    private static string Md5Hex(string text)
    {
        return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
    }

    [Fact]
    public void MurmurHash_AndTheSignedLogField()
    {
        uint m = 0x5bd1e995;
        Assert.Equal(0u, Murmur(new byte[0], 0));
        // A tail byte, and one whole block.
        Assert.Equal(FinalMix(((7u ^ 1u) ^ 0x61u) * m), Murmur(new byte[] { 0x61 }, 7));
        uint k = 0x64636261u * m;
        k = (k ^ (k >> 24)) * m;
        Assert.Equal(FinalMix(((7u ^ 4u) * m) ^ k), Murmur(Encoding.ASCII.GetBytes("abcd"), 7));

        Lobby();
        Control.netManager.A_SL(NetManager.LogType.ELogin, 30, 2, 6f, "x");
        for (int i = 0; i < 300 && !GameServer.Logs.Any(l => (string)l["shi_chang"] == "30"); i++)
            Thread.Sleep(10);
        JsonData log = GameServer.Logs.Single(l => (string)l["shi_chang"] == "30");
        Assert.Equal("2", (string)log["type"]);
        string token = (string)log["token"];

        // The keys are what Method_A.A_B gives for the hidden strings; the stand-in returns them as given.
        string[] keys = new[] { "aTemp", "bTemp", "cTemp" }.Select(f => Method_A.A_B((string)typeof(NetManager)
            .GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Control.netManager))).ToArray();
        string one = Md5Hex((int)NetManager.LogType.ELogin + token + keys[0]).Substring(9, 9);
        string two = Murmur(Encoding.UTF8.GetBytes(Md5Hex(Config.DEVICE_ID + token + keys[1]) + keys[2]),
                            NetManager.str_sign_seed).ToString("x");
        Assert.Equal(two, (string)log[one]);
    }
}
