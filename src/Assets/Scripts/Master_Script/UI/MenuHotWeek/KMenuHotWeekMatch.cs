/*
 * Tabbed container menu that switches between a weekly high-score sub-menu and a weekly mission
 * sub-menu through KMenuMgr. Init wires the two tab buttons and the back button, and Open shows
 * the rank tab first. Switching tabs highlights the chosen button with btn_lv and sets the other
 * buttons to btn_hui. It then closes the other sub-menu and opens the chosen one, and Close shuts
 * both sub-menus.
 */
using UnityEngine;

public class KMenuHotWeekMatch : KMenuBase
{
	public UIButton backToMenuButton;

	public UIButton weekRankButton;

	public UIButton weekMissionButton;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(weekMissionButton.gameObject).onClick = delegate (GameObject go)
		{
			OpenWeekMission();
		};
		UIEventListener.Get(weekRankButton.gameObject).onClick = delegate (GameObject go)
		{
			OpenWeekRank();
		};
		UIEventListener.Get(backToMenuButton.gameObject).onClick = delegate (GameObject go)
		{
			Close();
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		OpenWeekRank();
		CommTools.ResetTransformZ(backToMenuButton.transform.parent, -550f);
	}

	public override void Close()
	{
		base.Close();
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekMission);
	}

	public void OpenWeekRank()
	{
		backToMenuButton.normalSprite = "btn_hui";
		weekMissionButton.normalSprite = "btn_hui";
		weekRankButton.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekMission);
		// OpenMenu's result is cast to KWeekHighScoreMenu. If it is not null, AsInnerMenu switches
		// it into its inner-menu mode inside this container.
		KWeekHighScoreMenu kWeekHighScoreMenu = (KWeekHighScoreMenu)KMenuMgr.Instance.OpenMenu(GameMenu.WeekHighScore, true, 0f);
		if (kWeekHighScoreMenu != null)
		{
			kWeekHighScoreMenu.AsInnerMenu();
		}
	}

	public void OpenWeekMission()
	{
		backToMenuButton.normalSprite = "btn_hui";
		weekRankButton.normalSprite = "btn_hui";
		weekMissionButton.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.WeekHighScore);
		KMenuMgr.Instance.OpenMenu(GameMenu.WeekMission, true, 0f);
	}
}
