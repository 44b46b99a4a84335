/*
 * Runs server requests in the background on a Unity object: Init creates that object and sets
 * Instance, which stays null until then. Connect wraps the caller's delegates in a
 * ConnectCallbackObject, builds a request carrying the current user id, and starts the
 * KConnectManager.StartConnect coroutine on this component. When the coroutine finishes,
 * BackgroundConnectCallback reads the reply's result code and passes the reply to the success or
 * failure delegate.
 */
using UnityEngine;
using KNet;
using LitJson;

public class KBackgroundConnectManager : MonoBehaviour 
{
	private static KBackgroundConnectManager _Instance;

	public class ConnectCallbackObject{
		public CommCallbackWithSysObj backgroundSuccessCallback;
		public CommCallbackWithSysObj backgroundFailedCallback;

		public void BackgroundConnectCallback(JsonData jsonData){
					
			KNet.RESULT_CODE result = (KNet.RESULT_CODE)jsonData["_result_code"].toInt();
			
			if(result == KNet.RESULT_CODE.OK){
				if(backgroundSuccessCallback != null){
					try {
						backgroundSuccessCallback(jsonData);
						// The field is cleared only after the call returns, so a success delegate
						// runs at most once per object; if it throws, the exception is logged and
						// the field stays set.
						backgroundSuccessCallback = null;

					} catch (System.Exception exception) {
						Debug.LogError("BackGround Callback Exception !:" + exception);
					}
				}
			}else{
				Debug.Log("[ Connect Error ] " + jsonData["_err_message"].toString());
				if(backgroundFailedCallback != null){
					try {
						backgroundFailedCallback(jsonData);
					} catch (System.Exception exception) {
						Debug.LogError("BackGround Callback Failed Exception !:" + exception);
					}
				}
			}
		}
	}

	public static KBackgroundConnectManager Instance{
		
		get{
			return _Instance;
		}
	}

	public static void Init(){

		GameObject connectObj = new GameObject();
		connectObj.name = "BackgroundConnectManager";
		connectObj.AddComponent<KBackgroundConnectManager>();
		_Instance = connectObj.GetComponent<KBackgroundConnectManager>();

	}

	public void Connect(NetAction netActionID, string netData, CommCallbackWithSysObj successCallback,
	                      CommCallbackWithSysObj failedCallback = null )
	{

		ConnectCallbackObject connectCallbackObj = new ConnectCallbackObject();
		connectCallbackObj.backgroundFailedCallback = failedCallback;
		connectCallbackObj.backgroundSuccessCallback = successCallback;


		long uid = KNetMgr.Instance.GetUID() ;
		KNetActionSender send = new KNetActionSender(
			uid, netActionID, netData);
		StartCoroutine(KConnectManager.StartConnect(send, connectCallbackObj.BackgroundConnectCallback));
	}

}
