/// <summary>
/// Names the top-hint kinds and item-icon hint kinds; ItemIconMenuData pairs an item-icon kind with
/// an untyped payload.
/// </summary>
public class TopHintMenuDefine
{
	//顶部提示的种类，预制为 "Prefab/TopHint/TopHint-" + 名字
	public enum HintTopMenuType
	{
		MissionFinish,
		ItemIconLabelWithText,
		DailyMissionWordGet,
	}

	public enum ItemIconMenuType
	{
		MissionPartFinish,
		AchievementFinish,
		DailyMissionFinishGetCoin,
		DailyMissionFinishGetMysterBox,
	}

	public class ItemIconMenuData
	{
		public ItemIconMenuType type;
		public object sysObj;
	}
}
