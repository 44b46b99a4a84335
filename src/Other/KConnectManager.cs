/*
 * Performs one HTTP POST to the game server as a Unity coroutine and ends by passing a JsonData
 * object to the callback. With no network, a transport error, or a reply that fails to decode or
 * parse, the callback gets an error object from GetConnectErrorData instead of the server's reply.
 * The body is the sender's JSON after KNetMgr.sEncodeServerNetData, posted as form field d with a
 * timestamp field _t.
 */
using UnityEngine;
using System.Collections;
using KNet;
using System;
using System.Text;
using LitJson;
using SimpleJSON;

/// <summary>
/// 執行聯線的Coroutine(協同程式)
/// </summary>
public class KConnectManager 
{
	/// <summary>
	/// 避免過早判斷出 WWW is Done而不執行Callback
	/// 因此多宣告這個變數()
	/// </summary>
	public static bool sIsWWWLoadOver;

	/// <summary>
	/// 進入報連線的時機
	/// </summary>
	/// <returns>The connect.</returns>
	/// <param name="callBack">Call back.</param>
	public static IEnumerator StartConnect(KNetActionSender netAction, ConnectedCallBack callBack)
	{
		// This flag is static and shared by all running connections: any request starting or
		// finishing its callback sets it false, and any finished download sets it true.
		sIsWWWLoadOver = false;
		JsonData jsonData = null;

		if(Application.internetReachability == NetworkReachability.NotReachable)
			jsonData = GetConnectErrorData( KNetDefine.STR_HINT_CANNOT_CONNECT_TO_HOST );
		
		else{
			

			string data = netAction.GetPostData();
			Debug.Log("Upload Action : " + netAction.netActionID + ", Json : " + data);
			data = KNetMgr.sEncodeServerNetData(data);
			
			
			WWWForm form = new WWWForm();
			form.AddField("d", data, Encoding.UTF8);
			form.AddField("_t", KDateUtil.sGetNowTimestamp());


			
			WWW www = new WWW(KNetDefine.SERVER_ADDRESS, form);
			
			yield return www;
			sIsWWWLoadOver = true;
			
			if(www.error != null){
				Debug.Log("www err:" + www.error);
				// Any error text containing 500 is reported as a server failure; every other
				// transport error gets the generic cannot-connect message.
				if(www.error.Contains("500")){
					jsonData = GetConnectErrorData("服务器连接失败,Code 500");
				}else{
					jsonData = GetConnectErrorData("无法连接到服务器");
				}
			}else{
				// decode
				
				try{
					string rtvStr = www.text;

					rtvStr = KNetMgr.sDecodeClientNetData(rtvStr);

					jsonData = JsonMapper.ToObject(rtvStr);

					if(jsonData == null){
						rtvStr = rtvStr.Replace("null", "\"abc\"");
						jsonData = JsonMapper.ToObject(rtvStr);
					}
					
				}catch (System.Exception e) {
					Debug.Log("ResultString:" + www.text);
					Debug.Log(e.ToString());
					
					jsonData = GetConnectErrorData("解码失败");
				}
			}	
		}

		// Yielding an object that is not a yield instruction makes Unity resume on the next frame,
		// so the callback runs one frame after the result is ready.
		yield return callBack;
		
		callBack(jsonData);
		sIsWWWLoadOver = false;
		
	}
	
	/// <summary>
	/// 取得一個Connect Error的Data
	/// 用來當成沒有裝置或是其它原因卡死,導致連線有問題時
	/// 應該回傳的資料
	/// </summary>
	/// <returns>The connect error data.</returns>
	/// <param name="errorMessage">Error message.</param>
	public static JsonData GetConnectErrorData(string errorMessage)
	{
		
		JSONClass jc = new JSONClass();
		
		jc[KNetDefine.CONNECT_REQUEST_CODE].AsInt = 0;
		jc[KNetDefine.CONNECT_RTV_ERR_MESSAGE] = errorMessage;
		
		JsonData jd = JsonMapper.ToObject(jc.ToJsonString() );
		return jd;
		
	}
}
