/*
 * Runs a once-a-day character discount popup. When isNextDay sees that the saved HDiscount date
 * differs from today, InitData draws a new character, skin and discount tier and saves them;
 * otherwise it reloads the saved three. In both cases it maps the tier to a price factor in
 * discount. Open does not call InitData, so it shows whatever the statics last held; it labels the
 * tier, stamps today with SaveDate and closes at once if the character is already owned. The
 * static getters and ishave expose the offer to other code.
 */
using System;
using UnityEngine;
 
public class HDiscount : KMenuBase {
	private const int longSize = 480; //带有按钮的时候的size,方便
	private const int shortSize = 400;
	public UILabel lab_theme;
	public UILabel lab_time;
	public UILabel lab_maintitle;
	public UILabel lab_title;
	public UILabel lab_dis;
	public UISprite sp_char;
	public UIButton btn_getNow;
	public UIButton btn_close;
	
	/// <summary>
	/// Offer state is kept in statics so it lasts between opens and can be read without an
	/// instance.
	/// </summary>
	public static int charid;
	public static int skinid;
	public static float discount;
	public static int state; //0-9折 1-8折 2-7折
	public UISprite Bg;
	
	public TweenScale openfx;
	
	public static bool first = true;
	
	public override void Init() {
		base.Init();
		UIEventListener.Get(btn_getNow.gameObject).onClick = go => {
			Close();
			// This local state hides the static tier, so MeMenu receives 1 here, not the discount
			// tier.
			int state = 1;
			KMenuMgr.Instance.OpenMenu(GameMenu.MeMenu, true, 0.5f, new int[] {charid, skinid, state});
		};
		UIEventListener.Get(btn_close.gameObject).onClick = go => {
			Close();
		};
	}
	
	public static void InitData() {
		if(!isNextDay()) {
			charid = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountCharid);
			skinid = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountSkinid);
			state = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountState);
		} else {			
				charid = UnityEngine.Random.Range(0,7);
			// Character 3 is always paired with skin 2; every other character draws a skin from 0
			// to 2.
			if(charid == 3){
				skinid = 2;
			} else {
				skinid = UnityEngine.Random.Range(0,3);
			}
			state = UnityEngine.Random.Range(0,3);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountCharid, charid);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountSkinid, skinid);
			GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountState, state);
			GameAttrDataMgr.Instance.LazyForceSaveData();
		}
		// Tier to factor: 0 gives 0.9, 1 gives 0.8 and 2 gives 0.7; a saved value outside 0 to 2
		// leaves discount as it was.
		switch(state) {
			case 0:
				discount = 0.9f;
				break;
			case 1:
				discount = 0.8f;
				break;
			case 2:
				discount = 0.7f;
				break;
		}
	}
	
	public override void Open(float blackMask, object sysObj) { //false-主菜单界面打开 true-点击购买角色按钮打开
		base.Open(blackMask, sysObj);
		openfx.enabled = true;
		openfx.ResetToBeginning();
		// The sprite name joins character and skin, e.g. character 2 with skin 1 gives "2_1";
		// MakePixelPerfect then sizes it to the atlas image.
		sp_char.spriteName = charid + "_" + skinid;
		sp_char.MakePixelPerfect();
		string charname = KPlayerCharMgr.Instance.GetName(charid, skinid);
		
		// sysObj is unboxed straight to bool, so callers must pass a boxed bool; a null here
		// throws.
		if((bool)sysObj) {
			btn_getNow.gameObject.SetActive(true);
			Bg.height = longSize;
		} else {
			btn_getNow.gameObject.SetActive(false);
			Bg.height = shortSize;
		}
		switch(state) {
			case 0:
				lab_theme.text = "优惠";
				lab_maintitle.text = "角色打折";
				lab_title.text = charname + "    9折优惠";
				break;
			case 1:
				lab_theme.text = "优惠";
				lab_maintitle.text = "角色打折";
				lab_title.text = charname + "    8折优惠";
				break;
			case 2:
				lab_theme.text = "优惠";
				lab_maintitle.text = "角色打折";
				lab_title.text = charname + "    7折优惠";
				break;
		}
		SaveDate();
		
		// This checks ownership of the character alone, not of the chosen skin; ishave makes the
		// skin-specific check.
		if(KPlayerCharMgr.Instance.GetCharAvailableFlag()[charid]) {
			Close();
		}
	}
	
	private void Update() {
		lab_time.text = HDailyActivity.GetRemainTime();
	}
	
	public static bool isNextDay() {
		int year = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountYear) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountYear);
		int month = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountMonth) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountMonth);
		int day = GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountDay) == 0 ? 1 : GameAttrDataMgr.Instance.GetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountDay);
		int nowY = DateTime.Now.Year;
		int nowM = DateTime.Now.Month;
		int nowD = DateTime.Now.Day;
		DateTime date1 = new DateTime(year, month, day);
		DateTime date2 = new DateTime(nowY, nowM, nowD);
		if(date1 == date2) {
			return false;
		} else {
			return true; //date1 < date2
		}
	}
	
	/// <summary>
	/// True when the player owns skinid for charid: the skin's availability array is indexed by the
	/// character id.
	/// </summary>
	public static bool ishave(){
		return KPlayerCharMgr.Instance.GetCharAvailableFlagWithSkinID(skinid)[charid];
	}
	
	public static void SaveDate() {
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountYear, DateTime.Now.Year); //Year主程序已占用
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountMonth, DateTime.Now.Month);
		GameAttrDataMgr.Instance.SetRecordAttrInt(GameAttrDataMgr.RecordType.HDiscountDay, DateTime.Now.Day);
		GameAttrDataMgr.Instance.LazyForceSaveData();
	}
	
	public static int GetCharid() {
		return charid;
	}
	
	public static int GetSkinid() {
		return skinid;
	}
	
	public static float GetDiscount() {
		return discount;
	}
	
	public static int GetState() {
		return state;
	}
}
