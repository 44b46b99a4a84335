/*
 * Picks and shows a weekday promotion popup. InitData keeps one character id per calendar day:
 * isNextDay compares the saved DailyActivity year, month and day with today, and only on a new day
 * draws a fresh id and persists it. Open calls InitData before SaveDate stamps today, so the first
 * open each day rerolls the id and later opens that day reuse it. Open fills the labels and
 * sprites by weekday, and shows the get-now button and taller background only on Wednesday and
 * Thursday. Update refreshes a countdown to midnight every frame, and the static GetRemainTime and
 * SetSp are also used as helpers by other menus.
 */
using System;
using UnityEngine;

public class HDailyActivity : KMenuBase {
	private const int longSize = 480; //带有按钮的时候的size,方便
	private const int shortSize = 400;
	public UILabel lab_theme;
	public UILabel lab_weekday;
	public UILabel lab_time;
	public UILabel lab_Maintitle;
	public UILabel lab_title;
	public UISprite sp_award;
	public UISprite sp_char;
	public UIButton btn_getNow;
	public UIButton btn_close;
	public UISprite Bg;
	
	/// <summary>
	/// Today's activity character, kept static so GetCharID can read it without an open menu; it is
	/// meaningful only after InitData has run.
	/// </summary>
	public static int charid;
	
	public TweenScale openfx;
	
	public override void Init() {
		base.Init();
		// Closes this popup, then opens MeMenu with the activity character, skin 0 and state 0
		// packed into the int[] argument.
		UIEventListener.Get(btn_getNow.gameObject).onClick = go => {
			Close();
			int skinid = 0;
			int state = 0;
			KMenuMgr.Instance.OpenMenu(GameMenu.MeMenu, true, 0.5f, new int[] {charid, skinid, state});
		};
		UIEventListener.Get(btn_close.gameObject).onClick = go => {
			Close();
		};
	}
	
	public static void InitData() {
		if(!isNextDay()) {
			charid = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityCharid);
		} else {
			// Integer Random.Range excludes its upper bound, so drawn ids run from 0 to 6.
			charid = UnityEngine.Random.Range(0, 7);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityCharid, charid);
			GameAttrDataMgr.Instance.LazyForceSaveData();
		}
	}
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		InitData();
		openfx.enabled = true;
		openfx.ResetToBeginning();
		// Start from the short layout without the button; only Wednesday and Thursday switch to
		// the long one further down.
		Bg.height = shortSize;
		btn_getNow.gameObject.SetActive(false);
		
		string charname = KPlayerCharMgr.Instance.GetName(charid, 0);
		//根据星期来进行填充内容
		
		switch(DateTime.Now.DayOfWeek) {
			// Saturday and Sunday match no case, so no label or sprite is set for them here.
			case DayOfWeek.Monday:
				lab_theme.text = "神秘";
				lab_weekday.text = "星期一";
				lab_Maintitle.text = "神秘礼物";
				lab_title.text = "捡不完的惊喜道具！";
				sp_award.gameObject.SetActive(true);
				sp_char.gameObject.SetActive(false);
				SetSp(sp_award, "icon_bag01");
				break;
			case DayOfWeek.Tuesday:
				lab_theme.text = "翻倍";
				lab_weekday.text = "星期二";
				lab_Maintitle.text = "奖励翻倍";
				lab_title.text = "打开邮件的奖励翻倍!";
				sp_award.gameObject.SetActive(true);
				sp_char.gameObject.SetActive(false);
				SetSp(sp_award, "icon_xinfeng01");
				break;
			case DayOfWeek.Wednesday:
				// Wednesday and Thursday feature the drawn character: its name fills the theme,
				// and its sprite name is the id plus skin 0, e.g. id 4 gives "4_0".
				lab_theme.text = charname;
				lab_weekday.text = "星期三";
				lab_Maintitle.text = "保护罩时间翻倍";
				lab_title.text = charname + "获得保护罩时间翻倍！";
				sp_award.gameObject.SetActive(false);
				sp_char.gameObject.SetActive(true);
				SetSp(sp_char, charid.ToString() + "_0");
				break;
			case DayOfWeek.Thursday:
				lab_theme.text = charname;
				lab_weekday.text = "星期四";
				lab_Maintitle.text = "5倍得分奖励";
				lab_title.text = "与" + charname + "一起赢取5倍得分";
				sp_award.gameObject.SetActive(false);
				sp_char.gameObject.SetActive(true);
				SetSp(sp_char, charid.ToString() + "_0");
				break;
			case DayOfWeek.Friday:
				lab_theme.text = "超级";
				lab_weekday.text = "星期五";
				lab_Maintitle.text = "神秘邮件";
				lab_title.text = "开出更多的惊喜道具！";
				sp_award.gameObject.SetActive(true);
				sp_char.gameObject.SetActive(false);
				SetSp(sp_award, "icon_xinfeng01");
				break;
		}

		if(DateTime.Now.DayOfWeek == DayOfWeek.Wednesday || DateTime.Now.DayOfWeek == DayOfWeek.Thursday) {
			Bg.height = longSize;
			btn_getNow.gameObject.SetActive(true);
		}
		// Stamp today before the possible early close below, so isNextDay returns false for the
		// rest of the day even when the popup shuts at once.
		SaveDate();
		// On a character day, if the player already owns the drawn character, the popup closes
		// right after opening.
		if((DateTime.Now.DayOfWeek == DayOfWeek.Wednesday || DateTime.Now.DayOfWeek == DayOfWeek.Thursday) && KPlayerCharMgr.Instance.GetCharAvailableFlag()[charid]) {
			Close();
		}
	}
	
	public static DayOfWeek GetDayOfWeek() {
		return DateTime.Now.DayOfWeek;
	}
	
	//返回今日活动角色
	public static int GetCharID() {
		return charid;
	}
	
	public static bool isNextDay() {
		// A stored zero, meaning never written, becomes 1, so an unsaved record compares as
		// 0001-01-01 and counts as a new day; a zero here would make the DateTime constructor
		// throw.
		int year = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityYear) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityYear);
		int month = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityMonth) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityMonth);
		int day = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityDay) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityDay);
		int nowY = DateTime.Now.Year;
		int nowM = DateTime.Now.Month;
		int nowD = DateTime.Now.Day;
		DateTime date1 = new DateTime(year, month, day);
		DateTime date2 = new DateTime(nowY, nowM, nowD);
		// Any difference counts, so a saved date later than today, as after the clock is set back,
		// also returns true.
		if(date1 == date2) {
			return false;
		} else {
			return true; //date1 < date2
		}
	}
	public static void SaveDate() {
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityYear, DateTime.Now.Year); //Year主程序已占用
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityMonth, DateTime.Now.Month);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.DailyActivityDay, DateTime.Now.Day);
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}
	private void Update() {
		lab_time.text = GetRemainTime();
	}
	/// <summary>
	/// Counts down to midnight from the clock fields, each padded to two digits: at 21:05:30 it
	/// gives 23-21, 59-5 and 59-30, which is "02:54:29".
	/// </summary>
	public static string GetRemainTime() {
		string sectime = string.Empty;
			sectime += (23 - DateTime.Now.Hour).ToString("D2") + ":";
			sectime += (59 - DateTime.Now.Minute).ToString("D2") + ":";
			sectime +=(59- DateTime.Now.Second).ToString("D2");
		return sectime;
	} //返回倒计时
	
	/// <summary>
	/// Keeps the sprite at least 100 wide: a native width above 100 is used as is, otherwise the
	/// width becomes 100 and the height scales in integer math, e.g. an 80x40 sprite becomes
	/// 100x50.
	/// </summary>
	public static void SetSp(UISprite sp, string name, int minwidth = 100) { //控制图片不会过小的方法
		sp.spriteName = name;
		if(sp.GetAtlasSprite().width > 100) { //宽度大于最小宽度
			sp.width = sp.GetAtlasSprite().width;
			sp.height = sp.GetAtlasSprite().height;
		} else {
			sp.width = 100;
			sp.height = 100 * sp.GetAtlasSprite().height / sp.GetAtlasSprite().width;
		}
	}
}
