/*
 * Assertion helpers that act only in debug builds. A failed condition logs the message as an error
 * and throws a plain Exception; other builds skip the check entirely.
 */
using UnityEngine;
using System;

/// <summary>
/// デバッグビルド用のアサーション
/// </summary>
public class DebugUtils {

	public static void Assert(bool condition, string message)
	{
		if (Debug.isDebugBuild && !condition)
		{
			Debug.LogError(message);
			throw new Exception();
		}
	}

	public static void AssertNotNull(object obj, string message)
	{
		Assert(obj != null, message);
	}
}
