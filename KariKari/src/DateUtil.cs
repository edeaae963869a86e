/*
 * Returns the current time as whole milliseconds since the Unix epoch in UTC. The local clock is
 * converted to UTC before the epoch is subtracted, and the cast drops fractions.
 */
using System;

/// <summary>
/// 日時関連のユーティリティ
/// </summary>
public class DateUtil {

	private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// 現在のUNIX時間をミリ秒で返却する
	/// </summary>
	public static long UnixTime()
	{
		return (long)(DateTime.Now.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
	}
}
