namespace KNet
{
	// The request sent as _game_request_id; the server stand-in answers by the same numbers.
	public enum NetAction
	{
		GetUserInfo = 1,
		RegisterInfo,
		UpdateHighScore,
		UpdateWeekHighScore,
		GetRivalData,
		UpDateLevelMatchNum,
		GetHighScoreRank,
		GetWeekHighScoreRank,
		TakePrevWeekWeekTrophy,
		GetFriendList,
		GetFriendInfo,
		AddFriend,
		RemoveFriend,
		GetLevelAward,
	}

	// _result_code of a reply; the errors KConnectManager builds itself carry 0.
	public enum RESULT_CODE
	{
		OK = 1,
	}
}
