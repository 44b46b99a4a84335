/*
 * Holds one request's action id, payload text and user id; GetPostData turns them into the JSON
 * text that KConnectManager encodes and posts.
 */
using UnityEngine;
using KNet;
using System.Text;
using LitJson;
using SimpleJSON;

public class KNetActionSender {

	public NetAction netActionID;
	public string netActionData;
	public long char_uid;

	public KNetActionSender( long char_uid, NetAction netActionID,
	                        string netActionData){
		this.char_uid = char_uid;
		this.netActionID = netActionID;
		this.netActionData = netActionData;
		
	}

	public string GetPostData(){

		StringBuilder stringBuilder = new StringBuilder();
		JSONClass connectCommInfoCls = new JSONClass();
		connectCommInfoCls[ "_requst_code" ].AsInt = 3;
		connectCommInfoCls[ "_client_version" ] = "1.0";
		connectCommInfoCls[ "_uid" ].AsInt  = 0;
		connectCommInfoCls[ "_platform_string" ] = KNetMgr.Instance.GetPlatformString();
		connectCommInfoCls[ "_device_id" ] = KNetMgr.Instance.GetDeviceID();
		connectCommInfoCls[ "_game_request_id" ].AsInt = (int)this.netActionID;
		
		// After the header, a comma, the _code_data key, the payload and a closing brace are
		// appended, so the result is valid JSON only if this header text leaves its object open.
		stringBuilder.Append(connectCommInfoCls._ToJsonString(false));
		stringBuilder.Append(",");
		stringBuilder.Append("\"_code_data\":");
		
		bool setNull = true;
		

		// A null, empty or whitespace-only payload such as "  " is replaced by the CreateNullData
		// object, which has _up_null set to 1.
		if(netActionData != null && !string.IsNullOrEmpty(netActionData.Trim())){
			
			stringBuilder.Append(netActionData);
			setNull = false;
		}
		

		if(setNull){
			
			Debug.Log("!!Update Data Set null");
			stringBuilder.Append(CreateNullData());
		}
		
		stringBuilder.Append("}"); // end of string Builder
		return stringBuilder.ToString();

	}

	private string CreateNullData(){
		JSONClass jc = new JSONClass();
		jc["_up_null"].AsInt = 1;
		string rtvStr = jc.ToJsonString();
		return rtvStr;
	}
}
