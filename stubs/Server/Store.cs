// Part of the game server stand-in (see Program.cs): users, scores, weeks, trophies and friends, in memory only.
// Replies carry the fields the client's callers read (KNetMgr, KRegisterMenu, KHighScoreMenu, KWeekHighScoreMenu, HFriend...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using KNet;

public class User
{
	public int uid;
	public string deviceId;
	public string name;
	public int highScore;
	public int charId;
	public int level;
	public int match;
	public Dictionary<int, int> weekScores = new Dictionary<int, int>();
	public HashSet<int> trophyTakenWeeks = new HashSet<int>();
	public Dictionary<int, FriendAward> friends = new Dictionary<int, FriendAward>();
}

// What I have claimed of a friend's level awards (KMenuModel_FriendAwardRank: last_level, last_match).
public class FriendAward
{
	public int lastLevel;
	public int lastMatch;
}

public class Store
{
	// Week 1 begins on this Monday; weekOffset (set by a request to the address with ?week_offset=N, see Program) shifts the
	// week to try its roll-over.
	static readonly DateTime WEEK_EPOCH = new DateTime(2015, 1, 5);
	List<User> users = new List<User>();
	public int weekOffset;

	public int Week()
	{
		return (DateTime.Now.Date - WEEK_EPOCH).Days / 7 + 1 + weekOffset;
	}

	public static int Int(JsonElement obj, string key)
	{
		JsonElement value = obj.GetProperty(key);
		return value.ValueKind == JsonValueKind.String ? int.Parse(value.GetString()) : value.GetInt32();
	}

	public static string Str(JsonElement obj, string key)
	{
		JsonElement value = obj.GetProperty(key);
		return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
	}

	User ByUid(int uid)
	{
		return users.Find(u => u.uid == uid) ?? throw new Exception("not find user " + uid);
	}

	static int WeekScore(User u, int week)
	{
		return u.weekScores.TryGetValue(week, out int score) ? score : 0;
	}

	List<User> HighRank()
	{
		return users.OrderByDescending(u => u.highScore).ThenBy(u => u.uid).ToList();
	}

	List<User> WeekRank(int week)
	{
		return users.Where(u => WeekScore(u, week) > 0).OrderByDescending(u => WeekScore(u, week)).ThenBy(u => u.uid).ToList();
	}

	// Week groups by place: gold the first tenth, silver up to three tenths, bronze up to six tenths, other the rest.
	static int Group(int index, int count)
	{
		if (index < Math.Ceiling(count * 0.1)) return 0;
		if (index < Math.Ceiling(count * 0.3)) return 1;
		if (index < Math.Ceiling(count * 0.6)) return 2;
		return 3;
	}

	// Trophy of a week: 1 gold, 2 silver, 3 bronze, 0 none.
	int Trophy(User u, int week)
	{
		List<User> rank = WeekRank(week);
		int index = rank.IndexOf(u);
		return index < 0 || Group(index, rank.Count) == 3 ? 0 : Group(index, rank.Count) + 1;
	}

	static JsonObject RankRow(User u, int index)
	{
		return new JsonObject { ["uid"] = u.uid, ["rank"] = index + 1, ["name"] = u.name, ["highscore"] = u.highScore, ["char_id"] = u.charId };
	}

	// Ten rows about the user's place on the high score board (temp_self_rank_player_list, self_rank_player_list).
	JsonArray SelfRank(User u)
	{
		List<User> rank = HighRank();
		int start = Math.Max(0, Math.Min(rank.IndexOf(u) - 4, rank.Count - 10));
		return new JsonArray(rank.Skip(start).Take(10).Select(r => (JsonNode)RankRow(r, rank.IndexOf(r))).ToArray());
	}

	// The players just above a score, nearest first (rival_data; list 0 the week board "荣誉榜", 1 the high score board "高分榜").
	static void AddRivals(JsonObject reply, User self, int score, Func<User, int> scoreOf, IEnumerable<User> board, int list)
	{
		JsonNode[] rivals = board.Where(u => u != self && scoreOf(u) > score).OrderBy(scoreOf).Take(10)
			.Select(u => (JsonNode)new JsonObject { ["uid"] = u.uid, ["name"] = u.name, ["highscore"] = scoreOf(u), ["char_id"] = u.charId, ["list"] = list }).ToArray();
		if (rivals.Length > 0)
		{
			reply["rival_data"] = new JsonArray(rivals);
		}
	}

	public JsonObject Handle(NetAction action, string deviceId, JsonElement data)
	{
		JsonObject reply = new JsonObject();
		int week = Week();
		User u;
		switch (action)
		{
		case NetAction.GetUserInfo:
			u = users.Find(x => x.deviceId == deviceId) ?? throw new Exception("not find user " + deviceId);
			reply["uid"] = u.uid;
			reply["name"] = u.name;
			reply["highscore"] = u.highScore;
			reply["week_highscore"] = WeekScore(u, week);
			reply["week_num"] = week;
			AddRivals(reply, u, u.highScore, x => x.highScore, users, 1);
			break;
		case NetAction.RegisterInfo:
			u = users.Find(x => x.deviceId == deviceId);
			if (u != null)
			{
				reply["create_uid"] = 0; // this device has its account already
				reply["name"] = u.name;
				break;
			}
			u = new User { uid = users.Count + 1, deviceId = deviceId, name = Str(data, "name"), charId = Int(data, "char_id"), highScore = Int(data, "high_score") };
			u.weekScores[week] = u.highScore; // the run that asked for the name counts on this week's board (KMenuRunningResult reloads it)
			users.Add(u);
			reply["create_uid"] = u.uid;
			reply["name"] = u.name;
			reply["temp_self_rank_player_list"] = SelfRank(u);
			break;
		case NetAction.UpdateHighScore:
			u = ByUid(Int(data, "uid"));
			u.highScore = Math.Max(u.highScore, Int(data, "high_score"));
			u.weekScores[week] = Math.Max(WeekScore(u, week), Int(data, "high_score")); // a new high score is not sent again as a week score (GameAttrDataMgr)
			u.name = Str(data, "name");
			u.charId = Int(data, "char_id");
			reply["high_score"] = u.highScore;
			reply["week_num"] = week;
			reply["temp_self_rank_player_list"] = SelfRank(u);
			AddRivals(reply, u, u.highScore, x => x.highScore, users, 1);
			break;
		case NetAction.UpdateWeekHighScore:
			u = ByUid(Int(data, "uid"));
			bool wasGold = Trophy(u, week) == 1;
			u.weekScores[week] = Math.Max(WeekScore(u, week), Int(data, "high_score"));
			u.name = Str(data, "name");
			u.charId = Int(data, "char_id");
			reply["week_num"] = week;
			if (!wasGold && Trophy(u, week) == 1)
			{
				reply["enter_gold_rank"] = 1;
			}
			AddRivals(reply, u, WeekScore(u, week), x => WeekScore(x, week), users, 0);
			break;
		case NetAction.GetRivalData:
			u = ByUid(Int(data, "uid"));
			AddRivals(reply, u, Int(data, "highscore"), x => x.highScore, users, 1);
			break;
		case NetAction.UpDateLevelMatchNum:
			// sent when the mission level rises, and after each run from level 15 on (a match)
			u = ByUid(Int(data, "uid"));
			int level = Int(data, "level");
			if (u.level != level)
			{
				u.level = level;
			}
			else
			{
				u.match++;
			}
			break;
		case NetAction.GetHighScoreRank:
			List<User> rank = HighRank();
			reply["top_player_list"] = new JsonArray(rank.Take(10).Select(r => (JsonNode)RankRow(r, rank.IndexOf(r))).ToArray());
			u = users.Find(x => x.uid == Int(data, "uid"));
			reply["self_rank_player_list"] = u == null ? new JsonArray() : SelfRank(u);
			break;
		case NetAction.GetWeekHighScoreRank:
			List<User> weekRank = WeekRank(week);
			string[] groups = { "gold", "silver", "bronze", "other" };
			for (int g = 0; g < 4; g++)
			{
				List<User> members = weekRank.Where((x, i) => Group(i, weekRank.Count) == g).ToList();
				reply[groups[g] + "_array"] = new JsonArray(members.Select(x => (JsonNode)new JsonObject { ["uid"] = x.uid, ["name"] = x.name, ["highscore"] = WeekScore(x, week), ["char_id"] = x.charId, ["trophy_id"] = Trophy(x, week - 1) }).ToArray());
				if (g < 3)
				{
					reply[groups[g] + "_low"] = members.Count > 0 ? WeekScore(members.Last(), week) : 0;
				}
			}
			reply["week"] = week;
			u = users.Find(x => x.uid == Int(data, "uid"));
			int trophy = u == null ? 0 : Trophy(u, week - 1);
			reply["self_trophy_data"] = trophy == 0 ? "0" : (week - 1) + ";" + (u.trophyTakenWeeks.Contains(week - 1) ? 1 : 0) + ";" + trophy;
			reply["prev_trophy_score"] = u == null ? 0 : WeekScore(u, week - 1);
			break;
		case NetAction.TakePrevWeekWeekTrophy:
			u = ByUid(Int(data, "uid"));
			if (Trophy(u, week - 1) == 0 || !u.trophyTakenWeeks.Add(week - 1))
			{
				throw new Exception("no trophy left to take for week " + (week - 1));
			}
			break;
		case NetAction.GetFriendList:
			u = ByUid(Int(data, "uid"));
			reply["friend_list"] = new JsonArray(u.friends.Keys.Select(ByUid).OrderByDescending(f => f.highScore)
				.Select(f => (JsonNode)new JsonObject { ["uid"] = f.uid, ["name"] = f.name, ["highscore"] = f.highScore, ["char_id"] = f.charId,
					["level"] = f.level, ["last_level"] = u.friends[f.uid].lastLevel, ["match"] = f.match, ["last_match"] = u.friends[f.uid].lastMatch }).ToArray());
			break;
		case NetAction.GetFriendInfo:
			u = users.Find(x => x.uid == Int(data, "uid"));
			reply["friend_name"] = u == null ? "" : u.name; // "" = no such player (HAddFriend)
			reply["char_id"] = u == null ? 0 : u.charId;
			break;
		case NetAction.AddFriend:
			u = ByUid(Int(data, "uid"));
			User other = users.Find(x => x.uid == Int(data, "f_uid"));
			bool add = other != null && other != u && !u.friends.ContainsKey(other.uid);
			if (add)
			{
				u.friends[other.uid] = new FriendAward();
				other.friends[u.uid] = new FriendAward();
			}
			reply["result_code"] = add ? 1 : 0;
			break;
		case NetAction.RemoveFriend:
			u = ByUid(Int(data, "uid"));
			bool removed = u.friends.Remove(Int(data, "f_uid"));
			if (removed)
			{
				ByUid(Int(data, "f_uid")).friends.Remove(u.uid);
			}
			reply["result_code"] = removed ? 1 : 0;
			break;
		case NetAction.GetLevelAward:
			// awards fall due at the friend's level 4, 9 and 14 (progress (level+1)/5, /10, /15), then every 50 matches
			u = ByUid(Int(data, "uid"));
			FriendAward award = u.friends.TryGetValue(Int(data, "f_uid"), out FriendAward a) ? a : throw new Exception("not friend " + Int(data, "f_uid"));
			User friend = ByUid(Int(data, "f_uid"));
			int step = award.lastLevel < 4 ? 4 : award.lastLevel < 9 ? 9 : award.lastLevel < 14 ? 14 : 0;
			bool due = step > 0 ? friend.level >= step : friend.match - award.lastMatch >= 50;
			if (due && step > 0)
			{
				award.lastLevel = step;
			}
			else if (due)
			{
				award.lastMatch = friend.match;
			}
			reply["result_code"] = due ? 1 : 0;
			break;
		default:
			throw new Exception("unknown request " + (int)action);
		}
		return reply;
	}
}
