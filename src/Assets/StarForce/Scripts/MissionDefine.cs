/*
 * Defines the game's mission vocabulary as enums for coin pickup sources, running lanes, mission
 * kinds and mission events, plus a lane label table. Each enum member takes its integer value from
 * its declaration position, starting at zero.
 */
using UnityEngine;

public class MissionDefine : MonoBehaviour {

	/// <summary>
	/// The four labels follow the order of GetCoinPlace's first four members, so casting Left,
	/// Medium, Right or InFly to int gives its label. WithMagnet would be index 4, past the array's
	/// end.
	/// </summary>
	public static string[] RunningLaneStringArray = new string[4]{
		"左边","中间","右边","空中"
	};
	/// <summary>
	/// 獲得金幣途徑定義
	/// </summary>
	public enum GetCoinPlace
	{
		/// <summary>
		/// Only the first four members line up with RunningLaneStringArray.
		/// </summary>
		Left,
		Medium,
		Right,
		InFly,
		WithMagnet
	}

	public enum RunningLane
	{
		Left,
		Medium,
		Right
	}
	public enum MissionType
	{
		/// <summary>
		/// Values are positional, so inserting or reordering a member renumbers every member after
		/// it.
		/// </summary>
		ColletCoin,
		CollectCoinInRightLane,
		InFlyCollectCoin,
		SingleRunSlip,
		SingleRunGetScore,
		DefeatMySelfHighScore,
		NotRollGetScore,
		SingleRunGetScoreWithoutColletCoin,
		SingleRunGetScoreWithoutColletEnchantItem,
		RunningEatEnchantItem,
		RunningEatEnchantRandomItem,
		SingleRunEatEnchantItem,
		SingleRunEatRandomEnchantItem,
		SingleRunCollectCoin,
		Jump,
		GetDailyMissionLetter,
		Roll,
		SpendCoin,
		SpendGold,
		CompleteDailyMission,
		SingleRunJump,
		BuyMysteryBox,
		UseSingleUseItem,
		CrashDead,
		GetCoinWithMagnet,
		UnderArrest,
		UseProtectItemWithoutCrashing,
		SingleRunRoll,
		RollInRightLane,
		OpenMysteryBox,
		HaveThreeEnchantItemInSameTime,
		//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~訂製專用~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
		A_CompleteWeekendChallenge,
		A_SingleRunNoRollNoJumpGetScore,
		A_DefeatWeekScoreBoardRival,
		A_OpenMysterBox,
		A_RunningGetGold,
		A_SingleRunSlip,
		A_WeekScoreBoardAtDiamond,
		A_SingleRunFinishMission,
		A_SingleRunNoCollectCoinGetScore,
		A_EatEnchantItem,
		A_ContinuousFinishDailyMission,
		A_HaveMoreCharacter,
		A_FinishMission
		//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~訂製專用~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
	}
	public enum MissionEventDefine
	{
		/// <summary>
		/// Event kinds count from zero on their own, so a value here does not match the MissionType
		/// member with the same name or position.
		/// </summary>
		GetCoin,
		GetScore,
		EatEnchantItem,
		ChangeLane,
		UseSingleUseItem,
		EatDailyQuestLetter,
		Jump,
		Roll,
		SpendCoin,
		SpendGold,
		CompleteDailyMission,
		BuyItem,
		CrashDead,
		CollectCoinWithMagnet,
		UnderArrest,
		UseProtectItemWithoutCrashing,
		HaveThreeEnchantItemInSameTime,
		DefeatMySelfHighScore,
		OpenAwardChest,
		SlipItem,
		//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~訂製專用~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

		A_CompleteWeekendChallenge,
		A_DefeatWeekScoreboardRival,
		A_GetGoldInRunning,
		A_WeekScoreBoardAtGold,
		A_FinishedMission,
		A_CompleteDailyQuest,
		A_GotNewCharacter,

		//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~訂製專用~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

	}
}
