/*
 * Runs the game's HTTP requests on worker threads and hands the parsed replies back to the main
 * thread. Each starter method launches a thread that builds a "kwargs=" form body, posts it
 * through GetResponseData, parses the JSON reply into a NetReq and enqueues it. Update, called on
 * the main thread, drains that queue while isReq is set and routes each NetReq through A_HCB to a
 * handler for its type. Each handler closes the wait window and may set a message that is shown in
 * a dialog. isReq also serves as a busy flag that several starters check before they launch a
 * thread.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Net;
using LitJson;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Concurrent;

public class NetManager
{
	/// <summary>
	/// Relative paths: A_IU prefixes the first four and A_PVP the next four with a base URL. Each
	/// call prepends to the current value, so a second call adds the base again.
	/// </summary>
	public string EXCHANGE_URL = "use_sncode/";
	public string LOGIN_AWARD_URL = "get_award/";
	public string VERIFY_AWARD_URL = "verify_award/";
	public string SEND_LOG_URL = "send_log/";
	
	public string GAME_LOGIN = "login/";//用户登录
	public string ATH_RANK_UPDATE = "update_rank/";//竞技场刷新排名
	public string GET_ROBOT = "get_playerid/";//竞技场获取对手请求
	public string GET_ATH_AWARD = "get_award/";//竞技场发奖时间刷新
	
	/// <summary>
	/// Starters set it as a busy flag, and worker threads set it after they enqueue a reply. Update
	/// drains only while it is true and then clears it, which lets the starters that return early
	/// on it run again.
	/// </summary>
	public bool isReq;
	
	private Thread processThread;
	
	/// <summary>
	/// Carries A_E's argument to the RequestExchange thread, which reads it when it builds the
	/// body.
	/// </summary>
	private string currKey;
	
	/// <summary>
	/// 1 when A_CLD is called with isFirst true, otherwise 0; sent as reset_flag.
	/// </summary>
	private int reset_flag;
	
	// Filled by the request threads, emptied by Update on the main thread.
	private ConcurrentQueue<NetReq> netReqs;
	
	/// <summary>
	/// curContent and curRank carry the arguments of A_AI and A_AFR to their threads.
	/// </summary>
	private string curContent;
	private int curRank;
	/// <summary>
	/// Holds the body built by Log until A_SL passes it to the send thread.
	/// </summary>
	private string st = string.Empty;
	
	/// <summary>
	/// Taken from the login reply's te_shu flag in HandleGameLogin, except on the CHANNEL_MM
	/// channel, where it keeps its value.
	/// </summary>
	public static bool InNight = false;

	public NetManager()
	{
		netReqs = new ConcurrentQueue<NetReq>();
	}

	public void A_IU(string url)
	{
		// Plain concatenation: with url "B/", "use_sncode/" becomes "B/use_sncode/", so the base
		// must end with its own separator.
		EXCHANGE_URL = string.Format("{0}{1}", url, EXCHANGE_URL);
		LOGIN_AWARD_URL = string.Format("{0}{1}", url, LOGIN_AWARD_URL);
		VERIFY_AWARD_URL = string.Format("{0}{1}", url, VERIFY_AWARD_URL);
		SEND_LOG_URL = string.Format("{0}{1}", url, SEND_LOG_URL);
	}
	
	public void A_PVP(string url)
	{
		GAME_LOGIN = string.Format("{0}{1}", url, GAME_LOGIN);
		ATH_RANK_UPDATE = string.Format("{0}{1}", url, ATH_RANK_UPDATE);
		GET_ROBOT = string.Format("{0}{1}", url, GET_ROBOT);
		GET_ATH_AWARD = string.Format("{0}{1}", url, GET_ATH_AWARD);
	}
	
	public void Update()
	{
		// TryDequeue keeps looping until the queue is empty, so every reply queued before the loop
		// ends is handled in this frame.
		if(isReq && netReqs.Count > 0)
		{
			NetReq req;
			while(netReqs.TryDequeue(out req))
			{
				A_HCB(req);
			}
			
			isReq = false;
		}
	}
	
	/// <summary>
	/// Dispatches on iType to one handler, which may write info; unknown types are ignored. Each
	/// request with a non-empty message opens its own info dialog.
	/// </summary>
	public void A_HCB(NetReq req)
	{
		if(req == null)	return;
		
		string info = string.Empty;
		
		switch(req.iType)
		{
		case NetReq.GET_LOGIN_AWARD:
			HandleLoginAward(req, ref info);
			break;
		case NetReq.EXCHANGE:
			HandleExchange(req, ref info);
			break;
		case NetReq.VERIFY_AWARD:
			HandleVerifyAward(req, ref info);
			break;
		case NetReq.GAME_LOGIN:
			HandleGameLogin(req, ref info);
			break;
		case NetReq.ATHLETICS_INTO:
			HandleAthleticsRobots(req, ref info);
			break;
		case NetReq.ATH_AWARD_GET:
			HandleAthleticsAwardGet(req, ref info);
			break;
		case NetReq.ATH_UPDATE_RANK:
			HandleAthleticsUpdateRank(req, ref info);
			break;
		default:
			break;
		}
		
		if(info != string.Empty)
		{
			Control.guiManager.OpenGUI(new ShowInfoGUI(false, info, S._("提示")));
		}
	}
	
	#region Arena
	
	private void HandleAthleticsRobots(NetReq req, ref string info)
	{
		// The window found under id 6 gets CallBack(2) only if it is a WaitForReqGUI; every
		// handler here starts this way.
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
		
		switch(req.iResult)
		{
		case 0:		
			// Joins the id values with trailing commas, so {"0":"a","1":"b"} gives "a,b,".
			if(req.ids != null && req.ids.Count > 0)
			{
				string temp = string.Empty;
				foreach(KeyValuePair<string, string> kvp in req.ids)
				{
					temp += kvp.Value+",";
				}
			}
			break;
		}
	}
	
	private void HandleAthleticsAwardGet(NetReq req, ref string info)
	{
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
		
		switch(req.iResult)
		{
		case 0:
			break;
		}
	}
	
	private void HandleAthleticsUpdateRank(NetReq req, ref string info)
	{
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
	}
	
	#endregion
	
	private void HandleGameLogin(NetReq req, ref string info)
	{
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
		
		// Result 0 takes the night flag; -2 and -3 pick connection messages, and other codes show
		// nothing.
		switch(req.iResult)
		{
		case 0:
			if(Config.CHANNEL_ID != Config.CHANNEL_MM)
			{
				InNight = req.isNightTime;
				Debuger.Log("Login InNight= "+InNight);
			}
			break;
		case -2:
			info = S._("无法连接服务器，请重试");
			break;
		case -3:
			info = S._("无法连接服务器，请检查网络设置");
			break;
		}
	}
	
	#region Athletics
	
	/// <summary>
	/// Returns while a request is pending; otherwise it marks the manager busy and starts the login
	/// thread.
	/// </summary>
	public void A_ADL()
	{
		if(isReq)	return;
		
		isReq = true;
		
		processThread = new Thread(A_ADLA);
		processThread.Start();
	}
	
	/// <summary>
	/// Posts the device id to GAME_LOGIN with a 9000 ms timeout. If parsing or a field read throws,
	/// nothing is enqueued and isReq is cleared, so no handler runs for this attempt.
	/// </summary>
	public void A_ADLA()
	{
		string jsonRequestData = @"kwargs={""str_playerid"":""" + Config.DEVICE_ID + @"""}";
		
		string JSONData = GetResponseData(jsonRequestData, GAME_LOGIN, 9000);
		Debuger.Log(JSONData);
		
		NetReq req = new NetReq(NetReq.GAME_LOGIN);
		try
		{
			JsonData temp = JsonMapper.ToObject(JSONData);
			req.iResult = (int)temp["result"];
			Debuger.Log("Login Result= "+req.iResult);
			if(req.iResult == 0)
			{
				req.iTime_Ge = (int)temp["jian_ge"];
				// Only a te_shu value of 1 sets night time; any other number gives false.
				req.isNightTime = (int)temp["te_shu"] == 1;
				Debuger.LogError("Login jiange:"+req.iTime_Ge);
			}
			netReqs.Enqueue(req);
			isReq = true;
		}
		catch(Exception e)
		{
			isReq = false;
			Debuger.LogError(e.ToString());
		}
	}
	
	public void A_AI(string content)
	{
		curContent = content;
		
		processThread = new Thread(A_AIA);
		processThread.Start();
	}
	
	public void A_AIA()
	{
		// curContent is inserted raw after the device id, which is written unquoted here. The
		// content "1":"x" gives {"0":ID,"1":"x"}.
		string jsonRequestData = @"kwargs={""player_ids"":{""0"":" + Config.DEVICE_ID + "," + curContent +@"}}";
		Debuger.LogError(jsonRequestData + curContent);
		
		Control.guiManager.OpenGUI(new WaitForReqGUI(2));
		string JSONData = GetResponseData(jsonRequestData, GET_ROBOT, 9000);
		
		NetReq req = new NetReq(NetReq.ATHLETICS_INTO);
		try
		{
			JsonData temp = JsonMapper.ToObject(JSONData);
			req.iResult = (int)temp["result"];
			if(req.iResult == 0)
			{
				// player_ids is serialized again and mapped to a string-to-string dictionary for
				// HandleAthleticsRobots.
				req.ids = JsonMapper.ToObject<Dictionary<string, string>>(temp["player_ids"].ToJson());
			}
			netReqs.Enqueue(req);
			isReq = true;
		}
		catch(Exception e)
		{
			// Handed on as a failure, so that its wait window closes.
			req.iResult = -2;
			netReqs.Enqueue(req);
			isReq = true;
			Debuger.LogError(e.ToString());
		}
	}
	
	/// <summary>
	/// Returns while a request is pending; unlike A_ADL it leaves isReq unset until its thread
	/// enqueues a reply.
	/// </summary>
	public void A_AAG()
	{
		if(isReq)	return;
		
		processThread = new Thread(A_AAGA);
		processThread.Start();
	}
	
	public void A_AAGA()
	{
		string jsonRequestData = @"kwargs={""str_playerid"":""" + Config.DEVICE_ID + @"""}";
		
		Control.guiManager.OpenGUI(new WaitForReqGUI(2));
		string JSONData = GetResponseData(jsonRequestData, GET_ATH_AWARD, 9000);
		Debuger.LogError(JSONData);
		
		NetReq req = new NetReq(NetReq.ATH_AWARD_GET);
		try
		{
			JsonData temp = JsonMapper.ToObject(JSONData);
			
			req.iResult = (int)temp["result"];
			// Read whatever the result is, so a reply without lingjiang_time throws into the catch
			// and arrives as -2.
			req.iAwardDownTime = (int)temp["lingjiang_time"];
			
			netReqs.Enqueue(req);
			isReq = true;
		}
		catch(Exception e)
		{
			// Handed on as a failure, so that its wait window closes.
			req.iResult = -2;
			netReqs.Enqueue(req);
			isReq = true;
			Debuger.LogError(e.ToString());
		}
	}
	
	public void A_AFR(int rank)
	{
		curRank = rank;
		
		processThread = new Thread(A_AFRA);
		processThread.Start();
	}
	
	/// <summary>
	/// The reply is only logged. The enqueued NetReq keeps the default iResult of 0, and its
	/// handler only closes the wait window.
	/// </summary>
	public void A_AFRA()
	{
		// Rank 5 gives {"player_ranks":{"ID":"5"}}, with the rank sent as a string.
		string jsonRequestData = @"kwargs={""player_ranks"":{""" + Config.DEVICE_ID + @""":""" + curRank +@"""}}";
		
		Control.guiManager.OpenGUI(new WaitForReqGUI(2));
		string JSONData = GetResponseData(jsonRequestData, ATH_RANK_UPDATE, 9000);
		Debuger.LogError(JSONData);
		
		NetReq req = new NetReq(NetReq.ATH_UPDATE_RANK);
		try
		{
			netReqs.Enqueue(req);
			isReq = true;
		}
		catch(Exception e)
		{
			isReq = false;
			Debuger.LogError(e.ToString());
		}
	}
	
	#endregion
	
	#region Exchange
	
	public void A_CLD(bool isFirst)
	{
		if(isReq)	return;
		isReq = true;
		reset_flag = isFirst ? 1 : 0;
		
		processThread = new Thread(RequestVerifyAward);
		processThread.Start();
	}
	
	/// <summary>
	/// A null reply from GetResponseData becomes -3. The success path leaves isReq as A_CLD set it,
	/// so Update drains this reply.
	/// </summary>
	private void RequestVerifyAward()
	{
		string jsonRequestData = @"kwargs={""playerid"":""" + Config.DEVICE_ID +
			@""",""reset_flag"":""" + reset_flag +
				@"""}";
		
		Control.guiManager.OpenGUI(new WaitForReqGUI(2));
		string JSONData = GetResponseData(jsonRequestData, VERIFY_AWARD_URL, 9000);
		
		NetReq req = new NetReq(NetReq.VERIFY_AWARD);
		try
		{
			if(JSONData == null)
			{
				req.iResult = -3;
			}
			else
			{
				JsonData temp = JsonMapper.ToObject(JSONData);
				
				req.iResult = (int)temp["result"];
				if(req.iResult == 0)
				{
					// Read only on result 0; a reply that lacks them throws and is sent on as -2.
					req.iTime = (int)temp["lingqu_times"];
					req.iGet = (int)temp["has_get"];
				}
			}
			
			netReqs.Enqueue(req);
		}
		catch(Exception e)
		{
			
			// Handed on as a failure, so that its wait window closes.
			req.iResult = -2;
			netReqs.Enqueue(req);
			isReq = true;
			Debuger.LogError(e.ToString());
		}
	}
	
	private void HandleVerifyAward(NetReq req, ref string info)
	{
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
		
		// The result is not stored; only the wait window and the message depend on the reply.
		AwardGUI awardGUI = Control.guiManager.FindGUI(56) as AwardGUI;
		
		switch(req.iResult)
		{
		case 0:
			break;
		case -2:
			info = S._("无法连接服务器，请重试");
			break;
		case -3:
			info = S._("无法连接服务器，请检查网络设置");
			break;
		}
	}
	#endregion
	
	#region LoginAward
	
	public void A_GL()
	{
		if(isReq)	return;
		isReq = true;
		
		processThread = new Thread(RequestLoginAward);
		processThread.Start();
	}
	
	/// <summary>
	/// Same flow as RequestVerifyAward, but a null reply becomes -4 here, because -3 is a server
	/// code for this request.
	/// </summary>
	private void RequestLoginAward()
	{
		string jsonRequestData = @"kwargs={""playerid"":""" + Config.DEVICE_ID +
			@"""}";
		
		Control.guiManager.OpenGUI(new WaitForReqGUI(2));
		string JSONData = GetResponseData(jsonRequestData, LOGIN_AWARD_URL, 9000);
		
		NetReq req = new NetReq(NetReq.GET_LOGIN_AWARD);
		try
		{
			if(JSONData == null)
			{
				req.iResult = -4;
			}
			else
			{
				JsonData temp = JsonMapper.ToObject(JSONData);
				
				req.iResult = (int)temp["result"];
				// The claim count is also read on -3, when the day's award was already taken.
				if(req.iResult == 0 || req.iResult == -3)
				{
					req.iTime = (int)temp["lingqu_times"];
				}
			}
			
			netReqs.Enqueue(req);
		}
		catch(Exception e)
		{
			
			// Handed on as a failure, so that its wait window closes.
			req.iResult = -2;
			netReqs.Enqueue(req);
			isReq = true;
			Debuger.LogError(e.ToString());
		}
	}
	
	private void HandleLoginAward(NetReq req, ref string info)
	{
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
		
		AwardGUI awardGUI = Control.guiManager.FindGUI(56) as AwardGUI;
		
		// Maps each known result code to its dialog text; 0 and unknown codes show nothing.
		switch(req.iResult)
		{
		case 0:
			break;
		case -2:
			info = S._("无法连接服务器，请重试");
			break;
		case -3:
			info = S._("已经获取过当天奖励,请勿重复领取!");
			break;
		case -1:
			info = S._("客户端请求参数错误");
			break;
		case -4:
			info = S._("无法连接服务器，请检查网络设置");
			break;
		}
	}
	#endregion
	
	#region Exchange
	
	/// <summary>
	/// Stores the code for the thread, and marks the manager busy only after the pending check
	/// passes.
	/// </summary>
	public void A_E(string key)
	{
		if(isReq)	return;
		currKey = key;
		
		isReq = true;
		
		processThread = new Thread(RequestExchange);
		processThread.Start();
	}
	
	private void RequestExchange()
	{
		// The code is inserted raw, and empty_bags is always sent as the constant 20000.
		string jsonRequestData = @"kwargs={""sncode"":""" + currKey +
			@""",""playerid"":""" + Config.DEVICE_ID +
				@""",""empty_bags"":""" + 20000 +
				@"""}";
		
		Control.guiManager.OpenGUI(new WaitForReqGUI(2));
		string JSONData = GetResponseData(jsonRequestData, EXCHANGE_URL, 9000);
		
		NetReq req = new NetReq(NetReq.EXCHANGE);
		try
		{
			JsonData temp = JsonMapper.ToObject(JSONData);
			
			req.iResult = (int)temp["result"];
			req.props = new Dictionary<int, int>();
			Debuger.Log("Exange Result= "+req.iResult);
			if(req.iResult == 0)
			{
				JsonData jsonProps = temp["jiang_lis"];
				ICollection<string> keys = jsonProps.Keys;
				
				// Each key is parsed as an item id. A non-numeric or repeated key is logged and
				// skipped while the rest are kept, so {"101":3,"x":1} gives {101:3}.
				foreach(string key in keys)
				{
					Debuger.LogError("key= "+key+"  value= "+jsonProps[key]);
					try 
					{
						req.props.Add(int.Parse(key), (int)jsonProps[key]);
					}
					catch(Exception e)
					{
						Debuger.LogError(e.ToString());
					}
				}
			}
			
			netReqs.Enqueue(req);
		}
		catch(Exception e)
		{
			// Handed on as a failure, so that its wait window closes.
			req.iResult = -2;
			netReqs.Enqueue(req);
			isReq = true;
			Debuger.LogError(e.ToString());
		}
	}
	
	private void HandleExchange(NetReq req, ref string info)
	{
		WaitForReqGUI wfrGUI = Control.guiManager.FindGUI(6) as WaitForReqGUI;
		if(wfrGUI != null)
		{
			wfrGUI.CallBack(2);
		}
		
		switch(req.iResult)
		{
		case 0:
			// Every pair goes to PropsManager.HandleGetProps, which shares one props reference
			// across the calls.
			if(req.props != null && req.props.Count > 0)
			{
				Props[] props = null;
				foreach(KeyValuePair<int, int> kvp in req.props)
				{
					PropsManager.HandleGetProps(ref props, kvp.Key, kvp.Value, false, string.Empty, 1);
				}
			}
			break;
		case -1:
			info = S._("请求错误");
			break;
		case -2:
			info = S._("服务器错误");
			break;
		case -3:
			info = S._("该兑换码未激活或已被使用");
			break;
		case -4:
			info = S._("该兑换码已过期");
			break;
		case -5:
			info = S._("该类型兑换码使用次数已用完");
			break;
		case -6:
			info = S._("无效兑换码");
			break;
		case -7:
			info = S._("背包空闲位置不足!");
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// The body, with its token and signature, is built on the caller's thread. The send thread
	/// posts it with a 4000 ms timeout and ignores the reply.
	/// </summary>
	public void A_SL(LogType type, int time = 0, byte cost_type = 1, float cost_value = 1, string cost_content = "")
	{
		Log(type, time, cost_type, cost_value, cost_content);
		// The thread takes this log's text, so a next log cannot overwrite it before it is sent.
		Thread thread = new Thread(SendLogRequest);
		thread.Start(st);
		st = string.Empty;
	}
	
	/// <summary>
	/// Each is passed through Method_A.A_B in Log to produce aKey, bKey and cKey.
	/// </summary>
	private string aTemp = "p42z4PiNOoELxOrxoDBwzIG8y+HFGGhJKHJaLTqVRJKQQiFSmNgFh60Bax8uogf2";
	private string bTemp = "+cRbdacZPbYPv6y5zJzjfKg2yNPXE7MWNzf7INx8GfdrDUmt0HSCnma1i3bZ2FrZ";
	private string cTemp = "0lEC9HxB1og8AKiZUbaKaV0GZVlZDjOoOSIyeZgerCoCJlYeJOtRwsQtSPdS0Nu62duEWxXHp92DUTGn5E/9sQ==";
	
	/// <summary>
	/// A new GUID token per call makes every signature differ. The member name is nine characters
	/// from position 9 of the MD5 hex of type number + token + aKey. Its value is the hash, seeded
	/// with str_sign_seed, of the MD5 hex of device id + token + bKey with cKey appended.
	/// </summary>
	private void Log(LogType type, int time = 0, byte cost_type = 1, float cost_value = 1, string cost_content = "")
	{
		string aKey = Method_A.A_B(aTemp);
		string bKey = Method_A.A_B(bTemp);
		string cKey = Method_A.A_B(cTemp);
		
		string token = System.Guid.NewGuid().ToString();
		string one = Md5Hex((int)type + token + aKey);
		// The MD5 hex is always 32 characters, so Substring(9,9) takes characters 9 to 17 and
		// cannot run past the end.
		one = one.Substring(9,9);
		string two = Md5Hex(Config.DEVICE_ID + token + bKey) + cKey;
		// "x" gives unpadded lowercase hex, so a hash of 0x0000ABCD is written as "abcd".
		two = SignHash(System.Text.Encoding.UTF8.GetBytes(two), str_sign_seed).ToString("x");
		
		st = @"kwargs={""type"":""" + (byte)type
			+ @""",""str_playerid"":""" + Config.DEVICE_ID
				+ @""",""str_qudao"":""" + Config.CHANNEL_NO
					+ @""",""shi_chang"":""" + time
						+ @""",""xiaofei_type"":""" + cost_type
							+ @""",""xiaofei_value"":""" + cost_value
								+ @""",""str_des"":""" + cost_content
									+ @""",""token"":""" + token
										+ @""",""" + one
											+ @""":""" + two + @"""}";
	}
	
	private void SendLogRequest(object content)
	{
		GetResponseData((string)content, SEND_LOG_URL, 4000);
	}
	
	/// <summary>
	/// Sent as its byte value, from 0 for ENull up to 5 for EControlNoMask.
	/// </summary>
	public enum LogType : byte
	{
		ENull = 0,
		ERegister,
		ELogin,
		EExit,
		EPay,
		EControlNoMask,
	}

	public enum CtrlMask : byte
	{
		EControlPlayer = 1,
	}

	/// <summary>
	/// Computed once when the type is initialized, by hashing a fixed UTF-8 string with seed 0.
	/// </summary>
	public static uint str_sign_seed = MurmurHash(System.Text.Encoding.UTF8.GetBytes("www.studio.example"), 0);

	/// <summary>
	/// Returns 32 lowercase hex characters, two per digest byte.
	/// </summary>
	private static string Md5Hex(string content)
	{
		string result = content;
		
		string strResult = string.Empty; 
		MD5 md5 = new MD5CryptoServiceProvider(); 
		byte[] byteArray = md5.ComputeHash(Encoding.UTF8.GetBytes(result)); 

		for (int i = 0; i < byteArray.Length; i++) 
		{ strResult += byteArray[i].ToString("x2"); } return strResult;
	}
	
	private static uint SignHash(byte[] key, uint seed)
	{
		uint result = MurmurHash(key, seed);
		return result;
	}
	
	/// <summary>
	/// 32-bit MurmurHash2: it reads four-byte blocks little-endian, folds in 1 to 3 trailing bytes,
	/// and then applies a final mix. A 6-byte key gives len_4 = 1; the loop covers bytes 0 to 3, i
	/// ends at 4, and len - i = 2 selects case 2.
	/// </summary>
	private static uint MurmurHash(byte[] key, uint seed)
	{
		
		uint m = 0x5bd1e995;
		uint r = 24;
		
		uint len = (uint)key.Length;
		uint len_4 = len >> 2;
		
		// Mixing the length into the start value makes keys of different lengths start from
		// different states.
		uint h = seed ^ len;
		
		uint i;
		// Multiplications wrap modulo 2^32 because C# arithmetic is unchecked by default.
		for (i = 0; i < len_4 << 2; i += 4)
		{
			uint k = key[i + 0] | ((uint)key[i + 1] << 8) | ((uint)key[i + 2] << 16) | ((uint)key[i + 3] << 24);
			k *= m;
			k ^= k >> (int)r;
			k *= m;
			h *= m;
			h ^= k;
		}
		
		switch (len - i)
		{
		case 3:
			h ^= (uint)key[i + 2] << 16;
			h ^= (uint)key[i + 1] << 8;
			h ^= key[i];
			h *= m;
			break;
		case 2:
			h ^= (uint)key[i + 1] << 8;
			h ^= key[i];
			h *= m;
			break;
		case 1:
			h ^= key[i];
			h *= m;
			break;
		}
		
		h ^= h >> 13;
		h *= m;
		h ^= h >> 15;
		
		return h;
	}

	/// <summary>
	/// Posts the body as UTF-8 form data and returns the response text. Any exception, including a
	/// timeout or an error status from GetResponse, is logged and gives null.
	/// </summary>
	private string GetResponseData(string JSONData, string Url, int timeout = 9000)
	{
		string responseInfo = null;
		try
		{
			byte[] json = Encoding.UTF8.GetBytes(JSONData); // 转换
			
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(Url);
			
			webRequest.Method = "POST";
			// The length is the UTF-8 byte count, which is larger than the character count for
			// multibyte text.
			webRequest.ContentLength = json.Length;
			webRequest.ContentType = "application/x-www-form-urlencoded";
			
			//延时需在这里设置
			Stream reqStream = webRequest.GetRequestStream();
			if (reqStream != null)
			{
				reqStream.Write(json, 0, json.Length);
				webRequest.Timeout = timeout;
				webRequest.Headers.Set("Pragma", "no-cache");
				
				HttpWebResponse httpWebResponse = (HttpWebResponse)webRequest.GetResponse();

				Stream responseStream = httpWebResponse.GetResponseStream(); 
				Encoding encoding = Encoding.UTF8;
				
				//转换Stream为字符串。 
				StreamReader reader = new StreamReader(responseStream, encoding);
				responseInfo = reader.ReadToEnd();
				
				responseStream.Dispose();
				reader.Dispose();
			} 
		}
		catch(Exception ex)
		{
			Debuger.LogError(ex.ToString());
		}
		return responseInfo;
	}
	
	/// <summary>
	/// One reply passed from a worker thread to Update. iType selects the handler, and only the
	/// fields filled for that type carry data; the rest keep their defaults.
	/// </summary>
	public class NetReq
	{
		public const int GET_LOGIN_AWARD = 0;
		public const int EXCHANGE = 1;
		public const int VERIFY_AWARD = 2;
		
		public const int GAME_LOGIN = 3;
		public const int ATHLETICS_INTO = 4;
		public const int ATH_AWARD_GET = 5;
		public const int ATH_UPDATE_RANK = 6;
		
		public int iType;
		
		//两种奖励
		public Dictionary<int, int> props;
		public Dictionary<string, string> ids;
		
		/// <summary>
		/// 0 on success. Negative codes come from the server or are set locally: -2 for a parse
		/// failure and -3 or -4 for a null reply, depending on the request.
		/// </summary>
		public int iResult;
		
		//Login Award
		public int iTime;
		
		//Exchange
		public int iGet;
		
		//Login Info
		public int iTime_Ge;
		
		//Athletics
		public int iRound;
		public string strRobotIds;
		public int iTimeToAward;
		public int iLastRank;
		public int iLastRound;
		public int iAwardDownTime;
		public bool isNightTime = false;
		
		public NetReq(int type)
		{
			iType = type;
		}
	}
}
