/*
 * Holds shared and per-thread runtime values and runs routines of the resource host. The static
 * constructor runs one host routine before the type is first used, Initialize runs another, and
 * QueryValue evaluates a third and unboxes the result as an int. The counters and flags are plain
 * static fields behind accessors.
 */
using System;

internal sealed class RuntimeState
{
	/// <summary>
	/// ThreadStatic, so each thread sees its own count starting at 0, while sharedCounter and the
	/// two flags are shared by all threads with no locking.
	/// </summary>
	[ThreadStatic]
	private static int threadCounter;

	private static int sharedCounter;

	private static bool isInitialized;

	private static bool isActive;

	static RuntimeState()
	{
		ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "CJdu.<)lt/", null);
	}

	public RuntimeState()
	{
	}

	internal static void Initialize()
	{
		ResourceHost.GetHost().Execute(ResourceHost.GetResourceStream(), "/5];D<)lt/", null);
	}

	internal static int QueryValue()
	{
		// The unboxing throws if Evaluate returns null or anything other than a boxed int.
		return (int)ResourceHost.GetHost().Evaluate(ResourceHost.GetResourceStream(), "l;:GX<)lt/", null);
	}

	internal static int GetThreadCounter()
	{
		return threadCounter;
	}

	internal static void SetThreadCounter(int value)
	{
		threadCounter = value;
	}

	internal static int GetSharedCounter()
	{
		return sharedCounter;
	}

	internal static void SetSharedCounter(int value)
	{
		sharedCounter = value;
	}

	internal static bool GetIsInitialized()
	{
		return isInitialized;
	}

	internal static void SetIsInitialized(bool value)
	{
		isInitialized = value;
	}

	internal static bool GetIsActive()
	{
		return isActive;
	}

	internal static void SetIsActive(bool value)
	{
		isActive = value;
	}
}
