/*
 * Runs a ranking screen with three tab buttons that switch between total, weekly and friend
 * ranking sub-menus. Each Open*Rank method gives its own button the btn_lv sprite and the other
 * two btn_hui. It then closes the other two sub-menus and opens its own as an inner menu, so only
 * one shows at a time. Closing the screen closes all three.
 */
using UnityEngine;

public class KMatchMenu : KMenuBase {
   
	public UIButton backToMenuButton;
	
	public UIButton totalRankButton;
	public UIButton weekRankButton;
	public UIButton friendButton;
	
	public override void Init() {
		base.Init();
		
		UIEventListener.Get(totalRankButton.gameObject).onClick = (GameObject go) => {
			OpenTotalRank();
		};
		
		UIEventListener.Get(weekRankButton.gameObject).onClick = (GameObject go) => {
			OpenWeekRank();
		};
		
		UIEventListener.Get(friendButton.gameObject).onClick = (GameObject go) => {
			OpenFriendRank();
		};
		
		UIEventListener.Get(backToMenuButton.gameObject).onClick = (GameObject go) => {
			Close();
		};
	}
	
	public override void Open(float blackMask, object sysObj) {
		base.Open(blackMask, sysObj);
		// The weekly ranking is the tab shown each time the screen opens.
		OpenWeekRank();
		CommTools.ResetTransformZ(backToMenuButton.transform.parent, -550);
	}
	
	public override void Close() {
		base.Close();
		// The tab sub-menus are opened as separate menus through KMenuMgr, so each one is closed
		// here along with this screen.
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.HFriend);
	}
	
	public void OpenTotalRank() {
		
		weekRankButton.normalSprite     = "btn_hui";
		friendButton.normalSprite       = "btn_hui";
		totalRankButton.normalSprite    = "btn_lv";
		
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.HFriend);
		
		// The cast assumes the menu registered as HighScore is a KHighScoreMenu. If OpenMenu
		// returns null, AsInnerMenu is skipped.
		KHighScoreMenu instance = (KHighScoreMenu)KMenuMgr.Instance.OpenMenu(GameMenu.HighScore, true, 0.0f);
		if (instance != null ) {
			instance.AsInnerMenu();
		}
	}
	
	public void OpenWeekRank() {
		
		totalRankButton.normalSprite    = "btn_hui";
		friendButton.normalSprite       = "btn_hui";
		weekRankButton.normalSprite     = "btn_lv";
		
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.HFriend);
		
		KWeekHighScoreMenu instance = (KWeekHighScoreMenu)KMenuMgr.Instance.OpenMenu(GameMenu.WeekHighScore, true, 0.0f);
		if (instance != null ) {
			instance.AsInnerMenu();
		}
		
	}
	
	public void OpenFriendRank() {
		
		totalRankButton.normalSprite    = "btn_hui";
		weekRankButton.normalSprite     = "btn_hui";
		friendButton.normalSprite       = "btn_lv";
		
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScore);
		
		HFriend instance = (HFriend)KMenuMgr.Instance.OpenMenu(GameMenu.HFriend, true, 0.0f);
		if (instance != null ) {
			instance.AsInnerMenu();
		}
	}
}
