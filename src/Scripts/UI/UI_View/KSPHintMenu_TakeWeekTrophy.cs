/*
 * Init makes a click on closeCollider close the popup. Open takes a Trophy_Data as sysObj and
 * fills the sprite and labels from it. Close, while the popup is still active, tells each open
 * week-score menu to show the week after the trophy's, then runs the base close.
 */
using UnityEngine;

//领取上周周赛奖杯的弹出：显示奖杯、周数、分数，点击关闭
public class KSPHintMenu_TakeWeekTrophy : KMenuBase
{
	public class Trophy_Data
	{
		public int week;
		public int trophyID;
		public int prevScore;
	}

	//trophyID 1 金杯，2 银杯，3 铜杯
	static string[] trophySprNames = { "jiangbei_01", "jiangbei_03", "jiangbei_02" };
	static string[] trophyNames = { "金杯", "银杯", "铜杯" };

	public UISprite trophySpr;
	public UILabel titleLabel;
	public UILabel weekLabel;
	public UILabel scoreLabel;
	public GameObject closeCollider;
	private Trophy_Data trophyData;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(closeCollider).onClick = delegate(GameObject go)
		{
			Close();
		};
	}

	public override void Open(float blackMask, object sysObj)
	{
		base.Open(blackMask, sysObj);
		trophyData = (Trophy_Data)sysObj;
		// trophyID 1 to 3 indexes both arrays at trophyID − 1.
		trophySpr.spriteName = trophySprNames[trophyData.trophyID - 1];
		titleLabel.text = "获得周赛" + trophyNames[trophyData.trophyID - 1];
		weekLabel.text = "第" + trophyData.week + "周";
		scoreLabel.text = "周最高分 " + trophyData.prevScore;
	}

	public override void Close()
	{
		//奖杯已领取，周榜换回本周信息
		if (gameObject.activeSelf)
		{
			GameMenu[] weekMenus = { GameMenu.WeekHighScore, GameMenu.WeekHighScoreResult };
			for (int i = 0; i < weekMenus.Length; i++)
			{
				// Both menus are cast to KWeekHighScoreMenu, so each must be one.
				KMenuBase menu = KMenuMgr.Instance.GetMenu(weekMenus[i]);
				if (menu != null && menu.gameObject.activeSelf)
				{
					((KWeekHighScoreMenu)menu).ResetWeekInfo(trophyData.week + 1);
				}
			}
		}
		base.Close();
	}
}
