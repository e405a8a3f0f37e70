/*
 * Static helpers: AllTrue and AnyTrue copy the array into a List and test it with Contains, so an
 * empty array gives true and false; RunSafely runs a delegate and logs any exception as a warning.
 */
using System;
using System.Collections.Generic;

internal static class BoolArrays
{
	internal static bool AllTrue(bool[] values)
	{
		List<bool> list = new List<bool>(values);
		if (list.Contains(false))
		{
			return false;
		}
		return true;
	}

	internal static bool AnyTrue(bool[] values)
	{
		List<bool> list = new List<bool>(values);
		if (list.Contains(true))
		{
			return true;
		}
		return false;
	}

	internal static void RunSafely(SafeAction action)
	{
		try
		{
			action();
		}
		catch (Exception ex)
		{
			string text = "SonarQubeHelper:" + ex.ToString();
			LoggerHub.LogWarning(text);
		}
	}

	internal delegate void SafeAction();
}
