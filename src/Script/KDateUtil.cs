/*
 * Unix-second timestamps: the current one, and whole local days since one.
 */
using System;

public static class KDateUtil
{
	public static int sGetNowTimestamp()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	//从该时间戳那天到今天相隔的天数，同一天为0
	public static int sGetIntervalDay(int timestamp)
	{
		// Compares local dates only, so late yesterday gives 1.
		DateTime day = DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime.Date;
		return (DateTime.Today - day).Days;
	}
}
