/*
 * Keeps the player character's selection, ownership and skin state in GameAttrDataMgr records, and
 * drives a RunnerController model shown under the UI root's Camera. KPlayerCharMgr is a lazily
 * created singleton. Init must run before the model methods, since it creates the controller,
 * loads the selected character and, on a profile with no owned characters, seeds default records.
 * Ownership and skin unlocks are flag ints updated through KDataUtil, and the per-character
 * default skins are kept as a comma-separated string. Prices come from DataDefine tables, each
 * passed through one discount check against HDiscount.
 */
using UnityEngine;
using System;
using System.Text;

public class KPlayerCharMgr 
{

	static KPlayerCharMgr _this;
	
	Transform playerModelPlayerParent;
	
	RunnerController playerModel;

	KPlayerCharMgr ()
	{

		
	}


	/// <summary>
	/// Created on first access, so every caller shares one instance and the state Init sets up.
	/// </summary>
	public static KPlayerCharMgr Instance
	{
		get{
			if(_this==null)
			{
				_this = new KPlayerCharMgr();
			}
			return _this;
		}
	}

	public void Init()
	{
		int availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);

		// A zero ownership record is treated as a new profile. Character 3 is marked owned and
		// selected and a save is requested. The profile then gets a seven-entry default skin list
		// of zeros, a mission event and one extra protect item.
		if(availableData == 0)
		{
			int charID = 3;
			availableData = KDataUtil.sEncodingIntData(availableData,charID,true);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_ID,charID);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data,availableData);
			GameAttrDataMgr.Instance.LazyForceSaveData();


			string allSkinData = "0,0,0,0,0,0,0";
			//init default skin list

			Debug.Log("Craete Default Skin Data");

			GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.Char_Default_Skin_Data,allSkinData);

			
			//update the new character
			KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_GotNewCharacter,1,null);

			
			int useNum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_ProtectItem);
			int newUseNum = useNum + 1;
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.UseItem_ProtectItem,newUseNum);


		}
		// The model is reparented under this Camera child of the UI root in ChangePlayerModel.
		playerModelPlayerParent = GameCore.Instance.GetUIRoot().transform.FindChild("Camera");
		playerModel = new RunnerController();
		// Loads with the combined id from GetNowSelectCharID; for example, character 3 with skin 1
		// loads 13.
		int selectID = Instance.GetNowSelectCharID();
		ChangePlayerModel(selectID);
		
		SetCharPos(new Vector3(0,0,0));
		SetPlayerModelActive(false);
	}
	public void SetCharPos(Vector3 pos)
	{
		playerModel.playerObj.transform.localPosition = pos;
		// Offsets animation state 2 by SKUtils.random.Next(2), so the pose can differ each time
		// the model is placed.
		playerModel.playerAnimation.Play( (PlayerAnimation.State)(2+(SKUtils.random.Next(2))),1 );
	}
	public void SetPlayerModelScale(Vector3 scale)
	{
		playerModel.playerObj.transform.localScale = scale;
	}



	/// <summary>
	/// Loads charID into the controller and moves the model and all its children to the UI layer so
	/// it renders with the UI. It then reparents the model under the Camera and resets the shadow's
	/// local position, rotation and scale.
	/// </summary>
	public void ChangePlayerModel(int charID)
	{
		playerModel.LoadPlayer(charID);
		
		playerModel.playerObj.layer = LayerMask.NameToLayer("UI");
		NGUITools.SetChildLayer(playerModel.playerObj.transform,LayerMask.NameToLayer("UI"));
		playerModel.playerObj.transform.parent = playerModelPlayerParent;
		
		playerModel.shadowObj.transform.localPosition = Vector3.zero;
		playerModel.shadowObj.transform.localEulerAngles = new Vector3(80f,0,0);
		playerModel.shadowObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		
		
		
	}

	/// <summary>
	/// Skips the frame when Init has not created the model yet or the model is hidden.
	/// </summary>
	public void UpdateCharUpdateFrame()
	{

		if(playerModel!=null && playerModel.playerObj!=null && playerModel.playerObj.activeSelf)
			playerModel.UpdateFrame(Time.deltaTime);
			
	}
	
	public bool CheckPlayerModelActive()
	{
		return playerModel.playerObj.activeSelf;
	}
	
	/// <summary>
	/// Sets both the object's active state and the controller's isActive, so the two stay in step.
	/// </summary>
	public void SetPlayerModelActive(bool flag)
	{

		playerModel.playerObj.SetActive(flag);
		playerModel.isActive = flag;
		
	}

	public int GetNowSelectCharID()
	{
		int charID = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_ID);

		int skinID = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);

		// Packs the selection as skinID*10 + charID; for example, character 4 with skin 2 gives
		// 24. The Real methods below return the two parts separately.
		return skinID*10 + charID;
	}

	/// <summary>
	/// Parses Char_Default_Skin_Data and returns the entry at charID. Any exception while reading,
	/// parsing or indexing, such as charID 7 against the seven-entry default, rewrites the list to
	/// seven zeros and returns 0.
	/// </summary>
	public int GetSkinIDByCharID(int charID)
	{
		try{
			string allSkinData = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.Char_Default_Skin_Data);
			string[] values = allSkinData.Split(',');
			int[] data = new int[values.Length];
			for(int i=0;i<data.Length;++i)
			{
				data[i] = int.Parse(values[i]);
			}	
			return data[charID];
		}
			catch(Exception)
			{
			string allSkinData = "0,0,0,0,0,0,0";
			Debug.Log("Craete Default Skin Data");
			GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.Char_Default_Skin_Data,allSkinData);
			return 0;
		}
		
	}

	public int GetNowSelectCharSkinID(int charID)
	{
		return GetSkinIDByCharID(charID);
	}
	public int GetNowSelectCharIDReal()
	{
		int charID = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_ID);

		return charID;
	}
	public int GetNowSelectCharSkinIDReal()
	{
		int skinID = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID);
		
		return skinID;
	}

	/// <summary>
	/// Rewrites one entry of the default skin list and stores the new selection. There is no
	/// fallback here, so a malformed list or an id outside the list throws before any record is
	/// written.
	/// </summary>
	public void SetNowSelectChar(int id,int skinID)
	{

		string allSkinData = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.Char_Default_Skin_Data);
		string[] values = allSkinData.Split(',');
		int[] data = new int[values.Length];
		for(int i=0;i<data.Length;++i)
		{
			data[i] = int.Parse(values[i]);
		}
		data[id] = skinID;
		StringBuilder writeStrBuilder = new StringBuilder();
		for(int i=0;i<data.Length;++i)
		{
			if(i>0)
				writeStrBuilder.Append(",");
			writeStrBuilder.Append(data[i]);
		}

		GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.Char_Default_Skin_Data,writeStrBuilder.ToString());



		//save the skin data
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_Skin_ID,skinID);

		
		//save the character data
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Select_ID,id);
	}





	/// <summary>
	/// Marks the character owned in Char_Available_Flag_Data; this does not request a save and does
	/// not change skin flags.
	/// </summary>
	public void gainChar(int character)
	{
		int availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
		//set bit flag
		availableData = KDataUtil.sEncodingIntData(availableData,character,true);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data,availableData);
	}

	public bool[] GetCharAvailableFlag()
	{
		int availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
		return KDataUtil.sDecodeIntData(availableData);
	}

	public bool[] GetCharShowNewFlag()
	{
		int availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Show_Flag_Data);
		return KDataUtil.sDecodeIntData(availableData);
	}

	/// <summary>
	/// Skins 1 and 2 read their own flag records; any other skin id reads base ownership.
	/// </summary>
	public bool[] GetCharAvailableFlagWithSkinID(int skinID)
	{
		int availableData = 0;
		switch(skinID)
		{
		case 1:
			availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Flag_Data);
			break;
		case 2:
			availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_2_Flag_Data);
			break;
		default:
			availableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
			break;
		}
		
		return KDataUtil.sDecodeIntData(availableData);
	}


	/// <summary>
	/// Sets both the skin-1 unlock flag and its show-new flag, then requests a save. When the
	/// discounted skin-1 coin price is 0, it also marks skin 1 owned; that write comes after the
	/// save request.
	/// </summary>
	public void UnlockSkin1(int charID)
	{
		//unlock flag
		int skin1data = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Unlock_Flag_Data);
		//set bit flag
		skin1data = KDataUtil.sEncodingIntData(skin1data,charID,true);
		//save
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Unlock_Flag_Data,skin1data);

		//new character show flag
		int newCharData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Show_Flag_Data);
		//set bit flag
		newCharData = KDataUtil.sEncodingIntData(newCharData,charID,true);
		//save
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Show_Flag_Data,newCharData);

		GameAttrDataMgr.Instance.LazyForceSaveData();


		int skin1CoinPrice = Instance.GetSkin1CoinPrice(charID);
		if(skin1CoinPrice==0)
		{
			//auto unlock skin 1
			Debug.Log("---------> skin 1 price = 0, direct unlock char :" + charID);
			int skin1AvailableData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Flag_Data);
			skin1AvailableData = KDataUtil.sEncodingIntData(skin1AvailableData,charID,true);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Flag_Data,skin1AvailableData);
		}

	}

	public bool CheckSkin1Unlock(int charID)
	{
	
		int charData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Skin_1_Unlock_Flag_Data);
		
		// Indexes the decoded flags by charID; the array length is whatever
		// KDataUtil.sDecodeIntData returns.
		return KDataUtil.sDecodeIntData(charData)[charID];
	}

	//char price
	public int GetCharPriceCoin(int id)
	{
		return DiscountPrice( DataDefine.BaseCharPrice_Coin[id],id,0);
	}
	public int GetCharPriceGold(int id)
	{
		return DiscountPrice( DataDefine.BaseCharPrice_Gold[id],id,0);
	}
	public string GetName(int id,int skinID)
	{
		return DataDefine.CharName[id,skinID];
	}
	public int GetSkin2Gold(int charID)
	{
		return DiscountPrice( DataDefine.CharSkin2Price_Gold[charID],charID,2);

	}

	public int GetSkin1CoinPrice(int charID)
	{
		return DiscountPrice( DataDefine.CharSkin1Price_Coin[charID],charID,1);
	}


	/// <summary>
	/// Applies HDiscount only when both its character and its skin match. The float product is
	/// truncated, so 99 at 0.5 gives 49. Base prices check skin 0, skin-1 coin prices skin 1, and
	/// skin-2 gold prices skin 2.
	/// </summary>
	int DiscountPrice(int price,int charID,int skinID)
	{
		if(HDiscount.GetCharid() == charID && HDiscount.GetSkinid()==skinID)
		{
			float discountPrice =  price* HDiscount.GetDiscount();
			return (int)discountPrice;
		}
		else{
			return price;
		}
	}





	public string GetSkinCondition(int charID,int skinID)
	{
		if(skinID==1)
			return DataDefine.CharSkin1_UnlockCondition[charID];
		else if(skinID==2)
		{
			// Skin 2 has empty condition text for charID 0 to 6; a higher id is outside this
			// array.
			string[] skin2Conditions = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
			return skin2Conditions[charID];
		}
		else 
			return string.Empty;
	}

	public int GetSkinAbility_BalanceCoinPlusRate(int charID,int skinID)
	{
		if(skinID==1)
			return DataDefine.CharSkin1_Coin_PlusRate[charID];
		else if(skinID==2)
			return DataDefine.CharSkin2_Coin_PlusRate[charID];
		else
			return 0;
	}

	public int GetSkinAbility_BalanceScorePlusRate(int charID,int skinID)
	{
		if(skinID==1)
			return DataDefine.CharSkin1_Score_PlusRate[charID];
		else if(skinID==2)
			return DataDefine.CharSkin2_Score_PlusRate[charID];
		else
			return 0;
	}





	/// <summary>
	/// Only skin 2 of characters below 5 has a description; every other case returns an empty
	/// string.
	/// </summary>
	public string GetSkinSpecialSkillDesc(int charID,int skinID)
	{
		if(skinID == 2 && charID<5)
			return DataDefine.CharSkin2_SpecialAbilityDesc[charID];
		
		return string.Empty;
	}

}
