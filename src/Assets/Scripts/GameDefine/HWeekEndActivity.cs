/*
 * Runs a weekend event in which the player moves through seven characters in a per-week shuffled
 * order, selecting (or buying) the current one and collecting the letters of a random word during
 * play. Progress lives in static fields (shuffled ids, position, letters collected, selection
 * state), so gameplay code can read and advance it through the static accessors without the menu
 * being open. InitDate must run before any of those fields are read: it either starts a fresh week
 * or reloads the saved values and moves past a finished character. Open then lays out a four-slot
 * carousel and the select and task panels from those fields, and every change is written back
 * through GameAttrDataMgr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HWeekEndActivity : KMenuBase
{
	//==================================
	public UILabel lab_time;

	public UILabel lab_hint;
	public UILabel lab_task;
	public UILabel lab_allword;
	public UILabel lab_finishword;
	public UILabel lab_seletxt;
	public UILabel lab_seleprize;

	public GameObject hintobj;
	public GameObject taskobj;

	public GameObject char_start;
	public GameObject char_finish;

	public GameObject sele_get;
	public GameObject sele_not;

	public UIButton btn_sele;
	public UIButton btn_next;
	public UIButton btn_close;

	public UISprite sp_sele;

	//--------------------------------
	public GameObject char_0;
	public GameObject char_1;
	public GameObject char_2;
	public GameObject char_3;

	public TweenPosition twp_0;
	public TweenPosition twp_1;
	public TweenPosition twp_2;
	public TweenPosition twp_3;

	public TweenScale tws_0;
	public TweenScale tws_1;
	public TweenScale tws_2;
	public TweenScale tws_3;

	public Transform currencyModelTrans;
	KMenuModel_CurrencyBar currencyBar;
	//==================================
	static List<int> charid = new List<int>();//七个角色的id
	/// <summary>
	/// Number of characters in the rotation; the shuffle, the id string length check and the 0..6
	/// index range all depend on it.
	/// </summary>
	static int charnum = 7;
	/// <summary>
	/// Index into the shuffled charid list, from 0 to 6; charid[charlistID] is the character
	/// currently offered.
	/// </summary>
	public static int charlistID = 0;//七个角色列表的ID
	public static int finishnum = 0;//已经完成度
	/// <summary>
	/// 0 means the current character has not been chosen yet, so no letters are collected; 1 means
	/// it is chosen and the word task is active.
	/// </summary>
	public static int state = 0;//已选择角色、未选择角色
	/// <summary>
	/// Set to 1 by the paid skip in NextChar and reset to 0 on a new week or a natural advance;
	/// SetCharPos shows char_finish only while it is 0.
	/// </summary>
	public static int lastcharstate = 0;//上一个角色状态

	public static string CollWord = "";
	
	public TweenScale openfx;
	//==================================
	public override void Init()
	{
		base.Init();

		// Closing also confirms the character selection with GameCore, so a choice made here takes
		// effect.
		UIEventListener.Get(btn_close.gameObject).onClick = go =>
		{
			Close();
			GameCore.Instance.ConfirmSelectChar();
		};
		
		// Acts only while state is 0: an owned character is selected straight away, otherwise a
		// purchase is attempted.
		UIEventListener.Get(btn_sele.gameObject).onClick = go =>
		{
			bool[] availableFlagLst = KPlayerCharMgr.Instance.GetCharAvailableFlagWithSkinID(0);
			bool have = availableFlagLst[charid[charlistID]];
			if(state == 0)
			{
				if(have)
				{
					SelectCharSuccess();
				}
				else
				{
					BuyChar();
				}
			}
		};
		
		// Skipping to the next character costs a fixed 3 gold; without enough gold the model is
		// hidden and the gold purchase menu opens instead.
		UIEventListener.Get(btn_next.gameObject).onClick = go =>
		{
			int prize = 3;
			if (GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.OwnGold) >= prize)
			{
				GameCore.Instance.SpendGold(prize, true);
				KMenuModel_CurrencyBar.UpdateAllCurrencyBar();

				NextChar();
			}
			else
			{
				KPlayerCharMgr.Instance.SetPlayerModelActive(false);
				GameCore.Instance.OpenNeedBuyCoinMenu(true);
			}
		};

		//--------------------------------
		allchar.Add(char_0);
		allchar.Add(char_1);
		allchar.Add(char_2);
		allchar.Add(char_3);

		alltwp.Add(twp_0);
		alltwp.Add(twp_1);
		alltwp.Add(twp_2);
		alltwp.Add(twp_3);

		alltws.Add(tws_0);
		alltws.Add(tws_1);
		alltws.Add(tws_2);
		alltws.Add(tws_3);
		//--------------------------------
		{
			var currencyBarObj =	CommTools.CreatePrefabFromResources ("Prefab/MenuModel/MenuModel-CurrencyBar");
			CommTools.SetToChild(currencyBarObj.transform, currencyModelTrans);
			// Pushes the currency bar forward in z so it draws in front of this menu.
			CommTools.ResetTransformZ(currencyBarObj.transform, -550);

			currencyBar = currencyBarObj.GetComponent<KMenuModel_CurrencyBar>();
		}
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		currencyBar.InitByData();
		openfx.enabled = true;
		openfx.ResetToBeginning ();

		// InitDate has to run first because SetCharPos, SetTask and SetSeleBtn all read the static
		// progress it loads or resets.
		InitDate();
		SetCharPos();
		SetTask();
		SetSeleBtn();

		// Runs after InitDate, so the week check has already been made against the date stored
		// before this opening.
		HDailyActivity.SaveDate();
	}

	public static void InitDate()
	{
		// A new week reshuffles the characters, starts at the first one with a fresh word and
		// saves everything.
		if(isNextWeek())
		{//新的一周
			charid = RandomCharid();
			SaveCharid();
			charlistID = 0;
			finishnum = 0;
			state = 0;
			lastcharstate = 0;
			CollWord = GetCollWord();
			
			SaveData();
		}
		else
		{//老的一周
			GetCharid();
			CollWord = GameAttrDataMgr.Instance.GetRecordAttrString(GameAttrDataMgr.RecordType.WeekEndCollWord);
			charlistID = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndCharListID);
			finishnum = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndFinishNum);
			state = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndState);
			lastcharstate = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndLastCharState);

			// The saved word is already complete, so the player moves on to the next character
			// with a new word. The last index, 6, is left as it is because there is no next
			// character.
			if(finishnum >= CollWord.Length && charlistID < 6)
			{//上个角色已经完成活动
				CollWord = GetCollWord();
				charlistID ++;
				finishnum = 0;
				state = 0;
				lastcharstate = 0;

				SaveData();
			}
		}
	}
	/// <summary>
	/// Writes every progress value except the id list and the word. SaveCharid and GetCollWord
	/// store those two themselves.
	/// </summary>
	static void SaveData()
	{
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndCharListID, charlistID);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndFinishNum, finishnum);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndState, state);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.WeekEndLastCharState, lastcharstate);
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}

	void Update()
	{
		string timestr = string.Empty;
			// On Saturday another 24 hours are added so the countdown runs to the end of Sunday.
			// For example, at 14:20:30 on Saturday it shows 33:39:29, and at the same time on
			// Sunday 09:39:29.
			if(System.DateTime.Now.DayOfWeek == System.DayOfWeek.Saturday)
			{
				timestr += (23 - System.DateTime.Now.Hour + 24).ToString("D2") + ":";
			}
			else
			{
				timestr += (23 - System.DateTime.Now.Hour).ToString("D2") + ":";
			}
		timestr += (59 - System.DateTime.Now.Minute).ToString("D2") + ":";
		timestr +=	(59 - System.DateTime.Now.Second).ToString ("D2");

		lab_time.text = timestr;
	}

	public static bool isNextWeek()//是不是新的一周活动
	{
		// A new week is only possible on a new day, so the date comparison is skipped while
		// HDailyActivity reports the same day.
		if(!HDailyActivity.isNextDay())
			return false;

		// A stored zero is replaced by 1 so that new DateTime gets a valid year, month and day
		// even before any date has been saved.
		int year = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityYear) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityYear);
		int month = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityMonth) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityMonth);
		int day = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityDay) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityDay);

		int year2 = System.DateTime.Now.Year;
		int month2 = System.DateTime.Now.Month;
		int day2 = System.DateTime.Now.Day;

		System.DateTime dt = new System.DateTime (year, month, day);
		System.DateTime dt2 = new System.DateTime (year2, month2, day2);
		if(IsInSameWeek (dt, dt2))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Moves each date forward to the Sunday that ends its Monday-to-Sunday week and compares the
	/// two. For example, a Wednesday (DayOfWeek 3) gains 4 days, and a Sunday counts as 7, so it
	/// gains 0. Both inputs are built at midnight, so Equals compares only dates.
	/// </summary>
	public static bool IsInSameWeek(DateTime dtS, DateTime dtE)    
	{    
		DateTime dtSWeek = dtS +  new TimeSpan((7 - (dtS.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dtS.DayOfWeek)), 0, 0, 0);    
		DateTime dtEWeek = dtE + new TimeSpan((7 - (dtE.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dtE.DayOfWeek)), 0, 0, 0);    
		return dtSWeek.Equals(dtEWeek);    
	}

	/// <summary>
	/// Builds a random permutation of 0..6 by drawing a random remaining index from the pool and
	/// moving that value to the result until the pool is empty.
	/// </summary>
	static List<int> RandomCharid()
	{
		string test = string.Empty;
		List<int> allid = new List<int> ();
		for(int i = 0; i < charnum; i ++)
		{
			allid.Add (i);
		}
		List<int> usedid = new List<int> ();
		for(int i = 0; i < charnum; i ++)
		{
			int id = UnityEngine.Random.Range(0, allid.Count);
			test += allid [id] + " ";
			usedid.Add(allid[id]);
			// Remove works by value, and the pool values are distinct, so the element just drawn
			// is the one removed.
			allid.Remove(allid[id]);
		}

		return usedid;
	}
	/// <summary>
	/// Stores the ids as one digit each with no separator, for example 3,0,6,1,5,2,4 becomes
	/// "3061524". This relies on every id being a single digit.
	/// </summary>
	static void SaveCharid()
	{
		string str = string.Empty;
		for(int i = 0; i < charnum; i ++)
		{
			str += charid[i] + string.Empty;
		}
		GameAttrDataMgr.Instance.SetRecordAttrString (GameAttrDataMgr.RecordType.WeekEndIDList, str);
		GameAttrDataMgr.Instance.LazyForceSaveData ();
	}
	static void GetCharid()
	{
		string str = GameAttrDataMgr.Instance.GetRecordAttrString (GameAttrDataMgr.RecordType.WeekEndIDList);
		List<int> num = new List<int> ();
		// A missing or malformed list (length not 7) is replaced by a new shuffle. charid is
		// assigned before SaveCharid because SaveCharid reads the static field.
		if(str.Length != charnum)
		{
			num = RandomCharid();
			charid = num;
			SaveCharid ();
		}
		else 
		{
			for(int i = 0; i < charnum; i ++)
			{
				num.Add(int.Parse(str.Substring(i, 1)));
			}
		}
		charid = num;
	}

	string[] StringToList(string str)
	{
		char[] words = str.ToCharArray ();
		string[] ss = new string[words.Length];
		for(int i = 0; i < ss.Length; i ++)
		{
			ss[i] = words[i].ToString();
		}
		return ss;
	}

	/// <summary>
	/// Draws a new word and saves it at once, so callers only need SaveData for the numeric
	/// progress.
	/// </summary>
	static string GetCollWord()
	{
		string coll = KDailyQuestMgr.Instance.GenerateRandomWord ();
		
		GameAttrDataMgr.Instance.SetRecordAttrString(GameAttrDataMgr.RecordType.WeekEndCollWord, coll);
		
		return coll;
	}

	void SetCollWord()
	{
		string[] word = StringToList(CollWord);
		// Clamps the collected count so the loop below never indexes past the word.
		if(finishnum >= word.Length)
		{
			finishnum = word.Length;
		}
		lab_allword.text = string.Empty;
		lab_finishword.text = string.Empty;
		for(int i = 0; i < word.Length; i ++)
		{
			lab_allword.text += GameCore.Instance.GetFormattedTodayWord(word[i]);
		}
		for(int i = 0; i < finishnum; i ++)
		{
			lab_finishword.text += GameCore.Instance.GetFormattedTodayWord(word[i]);
		}

		// Both labels start at the same left edge, half the full word's width to the left. For
		// example, a width of 300 gives x = -150, so the collected prefix lies exactly over the
		// matching letters of the whole word.
		int pos = - (int)lab_allword.localSize.x / 2;
		lab_allword.transform.localPosition = new Vector3 (pos, 0);
		lab_finishword.transform.localPosition = new Vector3 (pos, 0);
	}

	//==================================================
	void SetCharPos()
	{
		// Slot i shows list position charlistID + i - 1 at x = 128 * (i - 1), that is -128, 0, 128
		// and 256. Positions outside 0..6 fall back to 0 only to keep the index valid; those slots
		// are hidden below.
		for(int i = 0; i < 4; i ++)
		{
			allchar[i].SetActive(true);
		}
		for(int i = 0; i < 4; i ++)
		{
			UISprite sp = allchar[i].GetComponentInChildren<UISprite>();
			int id = charlistID + i - 1;
			if(id < 0 || id > 6)
			{
				id = 0;
			}

			if(sp != null)
			{
				sp.spriteName = charid[id].ToString() + "_0";
				sp.color = color_not;
				sp.MakePixelPerfect();
			}
			allchar[i].transform.localPosition = char_cell * (i - 1);
		}

		// At the first character there is no previous slot. At index 5 the slot two ahead would be
		// 7. At the last index neither following slot exists, and the skip button goes away.
		if(charlistID == 0)
		{
			allchar[0].SetActive(false);
		}
		if(charlistID == 5)
		{
			allchar[3].SetActive(false);
		}
		if(charlistID == 6)
		{
			allchar[2].SetActive(false);
			allchar[3].SetActive(false);
			btn_next.gameObject.SetActive(false);
		}
		char_start.SetActive (false);
		char_finish.SetActive (false);
		if(charlistID == 0)
		{
			char_start.SetActive (true);
		}
		else if(lastcharstate == 0)
		{
			char_finish.SetActive (true);
		}
		// The current character is drawn larger and fully opaque, while the others stay at the
		// half-alpha color set above.
		allchar [1].transform.localScale = Vector3.one * 1.4f;
		allchar [1].GetComponentInChildren<UISprite> ().color = color_sele;
	}

	Color color_sele = new Color (1f, 1f, 1f, 1f);
	Color color_not = new Color (1f, 1f, 1f, 0.5f);
	Vector3 char_cell = new Vector3 (128, 0, 0);
	List<GameObject> allchar = new List<GameObject>();
	List<TweenPosition> alltwp = new List<TweenPosition>();
	List<TweenScale> alltws = new List<TweenScale>();

	/// <summary>
	/// Slides the carousel one cell left, swaps the highlight from slot 1 to slot 2, then rotates
	/// all three lists so that index 1 again holds the current character. After that it advances
	/// the progress with a new word and saves. Reaching the last character from here hides the skip
	/// button.
	/// </summary>
	void NextChar()
	{
		if(charlistID == 6)
			return;
		for(int i = 0; i < 4; i ++)
		{
			alltwp[i].enabled = true;
			alltwp[i].from = (i - 1) * char_cell;
			alltwp[i].to = (i - 2) * char_cell;
			alltwp[i].ResetToBeginning();
			// At the first character slot 0 stays hidden while it slides, since there is no
			// previous character to show.
			if(charlistID != 0)
			{
				allchar[i].SetActive(true);
			}
		}
		//====================================
		alltws[1].enabled = true;
		alltws[1].from = Vector3.one * 1.4f;
		alltws[1].to = Vector3.one;
		alltws[1].ResetToBeginning();

		alltws[2].enabled = true;
		alltws[2].from = Vector3.one;
		alltws[2].to = Vector3.one * 1.4f;
		alltws[2].ResetToBeginning();

		allchar [1].GetComponentInChildren<UISprite> ().color = color_not;
		allchar [2].GetComponentInChildren<UISprite> ().color = color_sele;
		//====================================
		GameObject temp0 = allchar[0];
		allchar[0] = allchar[1];
		allchar[1] = allchar[2];
		allchar[2] = allchar[3];
		allchar[3] = temp0;

		TweenPosition temp1 = alltwp[0];
		alltwp[0] = alltwp[1];
		alltwp[1] = alltwp[2];
		alltwp[2] = alltwp[3];
		alltwp[3] = temp1;

		TweenScale temp2 = alltws[0];
		alltws[0] = alltws[1];
		alltws[1] = alltws[2];
		alltws[2] = alltws[3];
		alltws[3] = temp2;

		// The slot that has rotated to index 2 shows the character after the new current one,
		// charlistID + 2 before the increment. At index 5 the new current character is the last,
		// so that slot is hidden.
		if(charlistID == 5)
		{
			allchar[2].SetActive(false);
		}
		else
		{
			UISprite sp = allchar[2].GetComponentInChildren<UISprite>();
			int id = charlistID + 2;
			if(id > 6)
			{
				id = 0;
			}
			sp.spriteName = charid[id].ToString() + "_0";
			sp.MakePixelPerfect();
		}
		char_start.SetActive (false);
		char_finish.SetActive (false);

		// Marks the move as a paid skip, which keeps char_finish hidden on a later Open.
		lastcharstate = 1;
		charlistID ++;
		state = 0;
		finishnum = 0;
		CollWord = GetCollWord();

		SetSeleBtn ();
		SetTask ();
		if(charlistID == 6)
		{
			btn_next.gameObject.SetActive (false);
		}
		SaveData();
	}

	void SetSeleBtn()
	{
		// The flags are indexed by character id, not by list position, so the current id is looked
		// up through charid.
		bool[] availableFlagLst = KPlayerCharMgr.Instance.GetCharAvailableFlagWithSkinID(0);
		bool have = availableFlagLst[charid[charlistID]];

		if(state == 0)//选择
		{
			lab_seletxt.text = "选择";
		}
		else//已选
		{
			lab_seletxt.text = "已选";
		}

		sele_get.SetActive (false);
		sele_not.SetActive (false);
		if(have)
		{
			sele_get.SetActive (true);
		}
		else
		{
			sele_not.SetActive (true);

			int needGold = KPlayerCharMgr.Instance.GetCharPriceGold(charid[charlistID]);
			int needCoin = KPlayerCharMgr.Instance.GetCharPriceCoin(charid[charlistID]);
			// A character with a gold price above zero is priced in gold. Otherwise its coin price
			// is shown with the coin sprite.
			bool isGoldPrize = needGold > 0;
			int prize = needCoin;
			if(isGoldPrize)
			{
				prize = needGold;
				sp_sele.spriteName = "icon_jinbi";
			}
			else
			{
				prize = needCoin;
				sp_sele.spriteName = "icon_zuanshi";
			}

			lab_seleprize.text =  string.Empty + prize;
		}
	}
	void SetTask()
	{
		hintobj.SetActive (false);
		taskobj.SetActive (false);
		// Before selection the panel only names the current character. After selection it shows
		// the word and how many letters have been collected.
		if(state == 0)
		{//选择角色
			hintobj.SetActive (true);
			lab_hint.text = "和" + KPlayerCharMgr.Instance.GetName(charid[charlistID], 0) + "一起跑酷！";
		}
		else
		{
			taskobj.SetActive (true);
			SetCollWord();
		}
	}


	//=======================================
	void BuyChar()
	{//购买角色
		int needGold = KPlayerCharMgr.Instance.GetCharPriceGold(charid[charlistID]);
		int needCoin = KPlayerCharMgr.Instance.GetCharPriceCoin(charid[charlistID]);
		bool isGoldPrize = needGold > 0;
		int prize = needCoin;
		GameAttrDataMgr.RecordType ownType = GameAttrDataMgr.RecordType.OwnCoin;
		if(isGoldPrize)
		{
			prize = needGold;
			ownType = GameAttrDataMgr.RecordType.OwnGold;
		}
		else
		{
			prize = needCoin;
			ownType = GameAttrDataMgr.RecordType.OwnCoin;
		}

		int nowOwn = GameAttrDataMgr.Instance.GetRecordAttrInt(ownType);
		// Spends the currency, reports the new character to missions and selects it. It then sets
		// this character's bit in the stored availability data and saves.
		if(nowOwn >= prize)
		{
			if(isGoldPrize)
			{
				GameCore.Instance.SpendGold(prize, false);
			}
			else
			{
				GameCore.Instance.SpendCoin(prize, false);
			}
			
			KMissionMgr.Instance.NotifyMissionEvent(MissionDefine.MissionEventDefine.A_GotNewCharacter,  1, null );
			SelectCharSuccess();

			int usingData = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data);
			usingData = KDataUtil.sEncodingIntData(usingData, charid[charlistID], true);
			
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.Char_Available_Flag_Data, usingData);
			GameAttrDataMgr.Instance.LazyForceSaveData();
			KMenuModel_CurrencyBar.UpdateAllCurrencyBar();


			// Counts owned characters after the purchase: owning at least 5 unlocks a skin for
			// character 6, and owning all 7 also unlocks one for character 0.
			bool[] havelist = KPlayerCharMgr.Instance.GetCharAvailableFlag();
			int num = 0;
			for(int i = 0; i < havelist.Length; i ++)
			{
				if(havelist[i])
				{
					num ++;
				}
			}
			if(num >= 5)
			{
				KPlayerCharMgr.Instance.UnlockSkin1(6);
			}
			if(num >= 7)
			{
				KPlayerCharMgr.Instance.UnlockSkin1(0);
			}
		}
		else			
		{
			KPlayerCharMgr.Instance.SetPlayerModelActive(false);
			// Opens the purchase menu for whichever currency the character is priced in.
			GameCore.Instance.OpenNeedBuyCoinMenu(isGoldPrize);
		}
	}

	void SelectCharSuccess()
	{
		lab_seletxt.text = "已选";
		sele_get.SetActive (true);
		sele_not.SetActive (false);

		// Only state is written here rather than calling SaveData, because the position and
		// collected count do not change on selection.
		state = 1;

		KPlayerCharMgr.Instance.ChangePlayerModel (charid [charlistID]);
		GameAttrDataMgr.Instance.SetRecordAttrInt (GameAttrDataMgr.RecordType.WeekEndState, state);
		KPlayerCharMgr.Instance.SetNowSelectChar(charid [charlistID], 0);
		KPlayerCharMgr.Instance.SetPlayerModelActive(false);
		GameAttrDataMgr.Instance.LazyForceSaveData ();

		SetTask ();
	}


	/// <summary>
	/// 是星期六日
	/// </summary>
	/// <returns></returns>
	public static bool isWeekEnd()
	{
		return System.DateTime.Now.DayOfWeek == System.DayOfWeek.Saturday || System.DateTime.Now.DayOfWeek == System.DayOfWeek.Sunday;
	}
	/// <summary>
	/// 字都捡完了
	/// </summary>
	/// <returns></returns>
	public static bool isFinish()
	{
		return finishnum >= CollWord.Length;
	}
	public static char GetNextChar()
	{
		// Returns '$' when no letter is wanted, either because the word is done or because no
		// character is selected yet.
		if(isFinish() || state == 0)
			return '$';
		return CollWord[finishnum];
	}
	public static string GetWord()
	{
		return CollWord;
	}
	public static int GetFinishNum()
	{
		return finishnum;
	}
	public static int GetCharID()
	{
		return charid [charlistID];
	}
	public static int  GetCharListID()
	{
		return charlistID;//第几个角色
	}
	/// <summary>
	/// Counts one collected letter only while a character is selected and the word is unfinished,
	/// then saves and queues a pickup hint. The letter that completes the word also queues a
	/// gold-box award chest.
	/// </summary>
	public static void EatedChar()
	{
		if(isFinish () || state == 0)
			return;
		finishnum ++;
		GameAttrDataMgr.Instance.SetRecordAttrInt (GameAttrDataMgr.RecordType.WeekEndFinishNum, finishnum);
		GameAttrDataMgr.Instance.LazyForceSaveData ();
		
		int wordSource = 1;
		TopHintMenuMgr.Instance.AddToQueue(TopHintMenuDefine.HintTopMenuType.DailyMissionWordGet, wordSource);
		
		if(isFinish ())
		{
			SPHintMenuMgr.SPMenuData spMenuData = new SPHintMenuMgr.SPMenuData();
			spMenuData.menuType = GameMenu.SPHintMenu_AwardChest;
			GameDefine.AwardChestData awardData = new GameDefine.AwardChestData ();
			awardData.type = GameDefine.AwardChestType.GoldBox;
			spMenuData.sysObj = awardData;
			
			SPHintMenuMgr.Instance.AddToQueue(spMenuData);
		}
	}
}
