/*
 * Keeps this client's server identity (uid, name, high score) and sends the background requests
 * that sync scores, rank data, rivals and registration through KBackgroundConnectManager. Each
 * request method builds a small SimpleJSON payload and passes a success delegate. That delegate
 * casts the reply to LitJson JsonData and writes the results into GameAttrDataMgr records,
 * RivalMgr and menus. LoadUserInfoInServer sets the identity: on success it fills uid, and on a
 * missing-user failure it falls back to UseSavedNameRegister, which fills uid through
 * InitUserInfo. KConnectManager uses the static encode and decode helpers to wrap request and
 * reply text.
 */
using UnityEngine;
using LitJson;
using KNet;
using SimpleJSON;
using System.Text;

public class KNetMgr {

	private static KNetMgr _this;


	/// <summary>
	/// -1 means there is no server identity yet; HaveNetUserInfo tests for it, and requests sent
	/// before loading or registration succeeds carry uid -1.
	/// </summary>
	private int uid = -1;
	public string serverName = "-NO_NAME-";
	private int serverHighScore = 0;
	/// <summary>
	/// 取得網路機用戶的uid失敗
	/// </summary>
	public bool getNetDataFailed = false;

	private KNetMgr()
	{

	}

	public static KNetMgr Instance{

		get{
			if(_this == null){
				_this = new KNetMgr();
			}

			return _this;
		}
	}

	public int GetUID()
	{
		return uid;
	}

	public bool HaveNetUserInfo()
	{
		return uid != -1;
	}

	/// <summary>
	/// 取得程式版本
	/// </summary>
	/// <returns>The program version.</returns>
	public string GetProgramVersion()
	{
		return "1.0";
	}

	/// <summary>
	/// 取得目前執行的平台
	/// </summary>
	/// <returns>The platform string.</returns>
	public string GetPlatformString()
	{
		return PurchaseMgr.GetNowPlatform().ToString();
	}

	public void SetServerHighScore(int highScore)
	{
		serverHighScore = highScore;
	}

	public int GetServerHighScore()
	{
		return serverHighScore;
	}

	public void UpDateLevelMatchNum()
	{

		JSONClass sendData = new JSONClass();
		sendData["uid"].AsInt =  GetUID();
		sendData["level"].AsInt = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
		CommCallbackWithSysObj successCallback = (sysObj)=>{
			
			Debug.Log(">>>>>>>>>>>>>>UpData MatchNum success!" );
		};

		// No failure delegate is given, so a failed update is only logged by the background
		// manager.
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.UpDateLevelMatchNum, sendData.ToString()
		                                           , successCallback);
	}

	public void UpdateServerWeekHighScore (int score)
	{

		JSONClass sendData = new JSONClass();
		sendData["uid"].AsInt =  GetUID();
		sendData["high_score"].AsInt = score;
		sendData["name"] = serverName;
		sendData["char_id"].AsInt = KPlayerCharMgr.Instance.GetNowSelectCharID();
		sendData["level"].AsInt = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);

		CommCallbackWithSysObj successCallback = (sysObj)=>{

			JsonData resultJd = (JsonData)sysObj;



			// Each successful reply's week_num overwrites the stored ServerWeek record, which
			// LoadUserInfoInServer later compares against.
			int weekJson = resultJd["week_num"].toInt();
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.ServerWeek, weekJson);
			Debug.Log(" >>>>>>>>>>>> Update week Score success! @" + score );

			if(resultJd.Contains("rival_data")){
				RivalMgr.Instance.PlusRival(resultJd["rival_data"]);
			}


			if(resultJd.Contains("enter_gold_rank")){
				KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_WeekScoreBoardAtGold, 1);
			}


			// The results menu refreshes its high-score data only if it exists and is currently
			// active.
			KMenuRunningResult runningResult = (KMenuRunningResult)KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
			
			if( runningResult != null && runningResult.gameObject.activeSelf ){
				runningResult.GetHighScoreNetData();
			}

		};
		
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.UpdateWeekHighScore, sendData.ToString()
		                              , successCallback );
	}

	public void UpdateServerHighScore(int score){

		JSONClass sendData = new JSONClass();
		sendData["uid"].AsInt =  GetUID();
		sendData["high_score"].AsInt = score;
		sendData["name"] = serverName;
		sendData["char_id"].AsInt = KPlayerCharMgr.Instance.GetNowSelectCharID();
		sendData["level"].AsInt = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.MissionPart);
		
		CommCallbackWithSysObj successCallback = (sysObj)=>{
			
			JsonData resultJd = (JsonData)sysObj;

			// The high_score returned by the server, not the submitted score, becomes the cached
			// serverHighScore.
			Instance.SetServerHighScore( resultJd["high_score"].toInt() ) ;
			int weekJson = resultJd["week_num"].toInt();
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.ServerWeek, weekJson);


			if(resultJd.Contains("temp_self_rank_player_list")){
				LoadTempRankData(resultJd);
			}
			
			if(resultJd.Contains("rival_data")){
				RivalMgr.Instance.PlusRival(resultJd["rival_data"]);
			}

			Debug.Log("Success Upload High Score :" + serverHighScore);

			KMenuRunningResult runningResult = (KMenuRunningResult)KMenuMgr.Instance.GetMenu(GameMenu.RunningResult);
			
			if( runningResult != null && runningResult.gameObject.activeSelf ){
				runningResult.GetHighScoreNetData();
			}
		};
		
		KBackgroundConnectManager.Instance.Connect(KNet.NetAction.UpdateHighScore, sendData.ToString()
		                            , successCallback );


	}

	public void LoadTempRankData(JsonData resultJson){
		// The raw list is kept in the static KHighScoreMenu.tempSelfRankData and is also copied
		// entry by entry into a persisted string, so it survives restarts.
		KHighScoreMenu.tempSelfRankData = resultJson["temp_self_rank_player_list"];
		JSONArray jsonArray = new JSONArray();

		for(int i = 0 ; i < KHighScoreMenu.tempSelfRankData.Count ; i++){
			JSONClass tempJson = new JSONClass();
			// Only uid, highscore, name, rank and char_id are copied; any other fields of an entry
			// are dropped.
			tempJson["uid"].AsInt = KHighScoreMenu.tempSelfRankData[i]["uid"].toInt();
			tempJson["highscore"].AsInt = KHighScoreMenu.tempSelfRankData[i]["highscore"].toInt();
			tempJson["name"] = KHighScoreMenu.tempSelfRankData[i]["name"].GetString();
			tempJson["rank"].AsInt = KHighScoreMenu.tempSelfRankData[i]["rank"].toInt();
			tempJson["char_id"].AsInt = KHighScoreMenu.tempSelfRankData[i]["char_id"].toInt();
			jsonArray.Add(tempJson);
		}

		string prefData = jsonArray.ToString();
		GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.TempSelfRankData, prefData);
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}

	public void GetRivalData()
	{
		// A request is sent only when 1 to 9 rivals are held: with 3 rivals, the first rival's
		// highScore becomes the target, while with 0, or with 10 or more, nothing is sent.
		if(RivalMgr.Instance.rivalList.Count > 0 && RivalMgr.Instance.rivalList.Count < 10){

			int targetScore = RivalMgr.Instance.rivalList[0].highScore;
			JSONClass jsonData = new JSONClass();
			jsonData["highscore"].AsInt = targetScore;
			jsonData["uid"].AsInt = Instance.GetUID();
			CommCallbackWithSysObj successCallback = (sysObj) =>{

				JsonData resultData = (JsonData)sysObj;
				if(resultData.Contains("rival_data")){
					RivalMgr.Instance.PlusRival(resultData["rival_data"]);
				}
			};
			KBackgroundConnectManager.Instance.Connect(KNet.NetAction.GetRivalData, jsonData.ToString()
			                                           , successCallback);
		}
	}

	public void LoadUserInfoInServer()
	{
		string tempRankData = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.TempSelfRankData);
		// The string "0" is treated as no saved rank data; anything else is parsed back into
		// KHighScoreMenu.tempSelfRankData before the request goes out.
		if(!tempRankData.Equals("0")){
			KHighScoreMenu.tempSelfRankData = JsonMapper.ToObject(tempRankData);
		}

		// The payload has no fields; only the header that KNetActionSender adds, including the
		// device id, goes with it.
		JSONClass connectData = new JSONClass();


		CommCallbackWithSysObj successCallback = (sysObj)=>{

			JsonData jd = (JsonData)sysObj;
			uid = jd["uid"].toInt();
			serverName = jd["name"].GetString();
			serverHighScore = jd["highscore"].toInt();
			int weekScore = jd["week_highscore"].toInt();
			int weekJson = jd["week_num"].toInt();
			int weekLocal = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.ServerWeek);

			// A newer server week clears the local weekly best: stored week 5 and reply week 6
			// reset SelfWeekHighScore to 0, while an equal or older week leaves it unchanged.
			if(weekJson > weekLocal){
				GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.SelfWeekHighScore, 0);
			}

			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.ServerWeek, weekJson);
			if(jd.Contains("rival_data")){
				RivalMgr.Instance.InitLoad(jd["rival_data"]);
			}
			Debug.Log(">>>>>>>>>>-Get Net User Info Success uid :" + uid + "\n server name:" + serverName 
			         + "\n serverHighScore:" + serverHighScore + "\n weekScore:" + weekScore +
			          "\n week :" + weekJson );


			// RegisterSuccess 0 marks a first sync on this install. In that case the server's
			// weekly score and name are adopted, and a lower local history best is raised to the
			// server's (local 800 and server 1200 store 1200). Everything is then saved.
			if(GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.RegisterSuccess) == 0 ){
				Debug.Log("Download From net ");
				GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.SelfWeekHighScore, weekScore);
				GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.RegisterSuccess, 1);
				GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.RegisterName, serverName);
				int historyHighScore = GameAttrDataMgr.Instance.GetRecordAttrInt(
					GameAttrDataMgr.RecordType.SelfHistoryHighScore);
				
				if(historyHighScore < serverHighScore ){
					GameAttrDataMgr.Instance.SetRecordAttrInt(
						GameAttrDataMgr.RecordType.SelfHistoryHighScore, serverHighScore);
					
				}
				
				GameAttrDataMgr.Instance.LazyForceSaveData();
				// The flag is reset only on that first sync, so after an earlier failure, a later
				// successful load with RegisterSuccess already 1 leaves it true.
				getNetDataFailed = false;
			}
			
		};

		CommCallbackWithSysObj failedCallback = (sysObj)=>{
			getNetDataFailed = true;
			JsonData jd = (JsonData)sysObj;
			string errorMessage = jd[KNetDefine.CONNECT_RTV_ERR_MESSAGE].GetString();
			// Only a message containing "not find user " (with the trailing space) triggers
			// re-registration with the saved name; other failures just set the flag.
			if(errorMessage.Contains("not find user ")){
				UseSavedNameRegister();
			}
		};

		KBackgroundConnectManager.Instance.Connect(NetAction.GetUserInfo, connectData.ToString()
		                            , successCallback, failedCallback);
	}

	private void UseSavedNameRegister()
	{
		string saveName = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.RegisterName);
		// The string "0" means no name was ever registered, so nothing is sent.
		if(saveName.Equals("0")){
			return;
		}

		JSONClass sendData = new JSONClass();

		sendData["name"] = saveName;
		sendData["char_id"].AsInt = KPlayerCharMgr.Instance.GetNowSelectCharID();
		sendData["high_score"].AsInt = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.SelfHistoryHighScore);

		
		CommCallbackWithSysObj successCallback = (sysObj)=>{

			Debug.LogWarning(" use saved name to register! ");
			JsonData jd = (JsonData)sysObj;

			int uid = jd["create_uid"].toInt();

			// A create_uid of 0 or less means no account was created, and nothing is stored.
			if(uid > 0){
				string name = jd["name"].GetString();
				// This local hides the field, so the new account starts with a server high score
				// of 0 even though the local history best was sent.
				int serverHighScore = 0;
				
				InitUserInfo(uid, name, serverHighScore);
				GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.RegisterSuccess, 1);
				GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.RegisterName, name);
				
				GameAttrDataMgr.Instance.LazyForceSaveData();
			}

		};
		
		CommCallbackWithSysObj failedCallback = (sysObj)=>{

			//Do Nothing ! If saved name fail to register !
		};

		KBackgroundConnectManager.Instance.Connect(NetAction.RegisterInfo, sendData.ToString()
		                                           , successCallback,failedCallback);
	}

	/// <summary>
	/// 從Server要到User Information後要初始化
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="name">Name.</param>
	/// <param name="serverHighScore">Server high score.</param>
	public void InitUserInfo(int uid, string name, int serverHighScore)
	{
		this.uid = uid;
		this.serverName = name;
		this.serverHighScore = serverHighScore;

		// Signs the uid, as text, into the Umeng analytics profile.
		Umeng.GA.ProfileSignIn(uid.ToString());
	}



	/// <summary>
	/// Call 7zip to decompress (for data from server ).
	/// </summary>
	/// <returns>The decompress.</returns>
	/// <param name="strData">String data.Get From Server.</param>
	public static string sDecodeClientNetData(string strData)
	{
		// Base64 text is turned into bytes, decompressed and read as UTF-8; a malformed reply
		// throws here, and StartConnect turns that into a decode-failure error.
		if(Use7ZipCompress()){

			byte[] inputByte = System.Convert.FromBase64String(strData);
			
			byte[] rtvByte = SevenZip.KSevenZip.sDecompress(inputByte);
			
			string resultString = System.Text.Encoding.UTF8.GetString(rtvByte,0, rtvByte.Length);
			Debug.Log("Decode Json :" + resultString);
			return resultString;
		}else{
			return GZipManager.UnZip(strData);	
		}
		

	}
	
	/// <summary>
	/// Compress the send data. And return file separator Head and string data 
	/// </summary>
	/// <returns>The compress.</returns>
	public static string sEncodeServerNetData(string strData)
	{

		// The leading character tags the format: "1" plus the Base64 of 7-Zip-compressed UTF-8
		// bytes, or "0" plus the GZipManager output.
		if(Use7ZipCompress() ){

			byte[] inputBytes = SevenZip.KSevenZip.sCompress( System.Text.Encoding.UTF8.GetBytes(strData) );

			StringBuilder sb = new StringBuilder();
			sb.Append(System.Convert.ToBase64String(inputBytes));
			return "1" + sb.ToString();
		}else{
			return "0" + GZipManager.Zip(strData);	
		}


	}

	/// <summary>
	/// 取得裝置的唯一id(用來識別)
	/// </summary>
	/// <returns>The device identifier.</returns>
	public string GetDeviceID()
	{
		string rtv = SystemInfo.deviceUniqueIdentifier;
		// A null or empty identifier falls back to a fixed placeholder, so the header never
		// carries an empty device id.
		if(rtv == null || string.IsNullOrEmpty(rtv) ){
			rtv = "unknow_device";
		}

		return rtv;

	}

	public static bool Use7ZipCompress()
	{
		bool use7zip = true;

		// Because use7zip is true, this returns true on every platform, so both encode and decode
		// take the 7-Zip branch.
		return PurchaseMgr.GetNowPlatform() == PurchaseDefine.Platform.WindowsPhone || use7zip;
	}
}
