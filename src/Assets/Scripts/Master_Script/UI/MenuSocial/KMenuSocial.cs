/*
 * Tabbed container menu that switches between an overall high-score sub-menu and a friend sub-menu
 * through KMenuMgr, and Open shows the overall rank tab first. Each switch highlights the chosen
 * tab with btn_lv and resets the other buttons to btn_hui. It then closes HAddFriend and the other
 * tab's menu, opens the chosen one, and calls AsInnerMenu on it when the cast result is not null.
 */
using UnityEngine;

public class KMenuSocial : KMenuBase
{
	public UIButton backToMenuButton;

	public UIButton totalRankButton;

	public UIButton friendButton;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(totalRankButton.gameObject).onClick = delegate (GameObject go)
		{
			OpenTotalRank();
		};
		UIEventListener.Get(friendButton.gameObject).onClick = delegate (GameObject go)
		{
			OpenFriendRank();
		};
		UIEventListener.Get(backToMenuButton.gameObject).onClick = delegate (GameObject go)
		{
			Close();
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		OpenTotalRank();
		CommTools.ResetTransformZ(backToMenuButton.transform.parent, -550f);
	}

	public override void Close()
	{
		base.Close();
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScore);
		KMenuMgr.Instance.CloseMenu(GameMenu.HFriend);
	}

	private void OpenTotalRank()
	{
		backToMenuButton.normalSprite = "btn_hui";
		friendButton.normalSprite = "btn_hui";
		totalRankButton.normalSprite = "btn_lv";
		// HAddFriend is closed on every tab switch as well, so it does not stay open over the
		// newly chosen tab.
		KMenuMgr.Instance.CloseMenu(GameMenu.HAddFriend);
		KMenuMgr.Instance.CloseMenu(GameMenu.HFriend);
		KHighScoreMenu kHighScoreMenu = (KHighScoreMenu)KMenuMgr.Instance.OpenMenu(GameMenu.HighScore, true, 0f);
		if (kHighScoreMenu != null)
		{
			kHighScoreMenu.AsInnerMenu();
		}
	}

	private void OpenFriendRank()
	{
		backToMenuButton.normalSprite = "btn_hui";
		totalRankButton.normalSprite = "btn_hui";
		friendButton.normalSprite = "btn_lv";
		KMenuMgr.Instance.CloseMenu(GameMenu.HAddFriend);
		KMenuMgr.Instance.CloseMenu(GameMenu.HighScore);
		HFriend hFriend = (HFriend)KMenuMgr.Instance.OpenMenu(GameMenu.HFriend, true, 0f);
		if (hFriend != null)
		{
			hFriend.AsInnerMenu();
		}
	}
}
