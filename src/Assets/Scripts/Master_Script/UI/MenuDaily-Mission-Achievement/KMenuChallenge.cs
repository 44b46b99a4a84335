/*
 * Tabbed container menu that switches among three sub-menus (daily quests, missions and
 * achievements) through KMenuMgr. Init wires each tab button to its switch method and the back
 * button to Close, and Open shows the daily quest tab first. Each switch method marks the chosen
 * tab with the btn_lv sprite and the other two with btn_hui. It then closes the other two
 * sub-menus and opens the chosen one, so only one sub-menu stays open at a time. Close shuts all
 * three sub-menus as well as this menu.
 */
using UnityEngine;

public class KMenuChallenge : KMenuBase
{
	public UIButton backToMenuButton;

	public UIButton dailyChallengeBtn;

	public UIButton missionBtn;

	public UIButton achievementBtn;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(dailyChallengeBtn.gameObject).onClick = delegate (GameObject go)
		{
			OpenDailyQuest();
		};
		UIEventListener.Get(missionBtn.gameObject).onClick = delegate (GameObject go)
		{
			OpenMissionBtn();
		};
		UIEventListener.Get(achievementBtn.gameObject).onClick = delegate (GameObject go)
		{
			OpenAchievement();
		};
		UIEventListener.Get(backToMenuButton.gameObject).onClick = delegate (GameObject go)
		{
			Close();
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		OpenDailyQuest();
		// Sets the Z of the back button's parent transform to -550 through CommTools. This runs
		// after the daily quest sub-menu has been opened.
		CommTools.ResetTransformZ(backToMenuButton.transform.parent, -550f);
	}

	public override void Close()
	{
		base.Close();
		// The sub-menus are opened separately through KMenuMgr, so they are closed here
		// explicitly, and all three are closed whichever tab was active.
		KMenuMgr.Instance.CloseMenu(GameMenu.DailyQuest);
		KMenuMgr.Instance.CloseMenu(GameMenu.AchievementMenu);
		KMenuMgr.Instance.CloseMenu(GameMenu.Mission);
	}

	public void OpenDailyQuest()
	{
		missionBtn.normalSprite = "btn_hui";
		achievementBtn.normalSprite = "btn_hui";
		dailyChallengeBtn.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.Mission);
		KMenuMgr.Instance.CloseMenu(GameMenu.AchievementMenu);
		KMenuMgr.Instance.OpenMenu(GameMenu.DailyQuest, true);
	}

	public void OpenMissionBtn()
	{
		missionBtn.normalSprite = "btn_lv";
		achievementBtn.normalSprite = "btn_hui";
		dailyChallengeBtn.normalSprite = "btn_hui";
		KMenuMgr.Instance.CloseMenu(GameMenu.DailyQuest);
		KMenuMgr.Instance.CloseMenu(GameMenu.AchievementMenu);
		KMenuMgr.Instance.OpenMenu(GameMenu.Mission, true);
	}

	public void OpenAchievement()
	{
		missionBtn.normalSprite = "btn_hui";
		achievementBtn.normalSprite = "btn_lv";
		dailyChallengeBtn.normalSprite = "btn_hui";
		KMenuMgr.Instance.CloseMenu(GameMenu.DailyQuest);
		KMenuMgr.Instance.CloseMenu(GameMenu.Mission);
		KMenuMgr.Instance.OpenMenu(GameMenu.AchievementMenu, true);
	}
}
