/*
 * Keeps shared static state (a per-thread counter, a counter shared by all threads and two flags)
 * behind plain get and set methods. The static constructor, ReleaseResources and ComputeCode each
 * call the invoker from ResourceLoader5 with its resource stream, a fixed key string and no
 * arguments. The static constructor's call runs once, before any member is first used.
 */
using System;

internal sealed class ConfigState
{
	/// <summary>
	/// Each thread gets its own copy, starting at 0; counter below is one value for all threads.
	/// </summary>
	[ThreadStatic]
	private static int threadCounter;

	private static int counter;

	private static bool flagA;

	private static bool flagB;

	static ConfigState(  )
	{
		ResourceLoader5.GetInvoker().Invoke( ResourceLoader5.GetResourceStream(), ",bCX\"R@'HG", ((object[]) null) );
	}

	internal static void ReleaseResources(  )
	{
		ResourceLoader5.GetInvoker().Invoke( ResourceLoader5.GetResourceStream(), "?_3m]R@'HD", ((object[]) null) );
	}

	internal static int ComputeCode(  )
	{
		return (int) ResourceLoader5.GetInvoker().InvokeWithResult( ResourceLoader5.GetResourceStream(), "URn*LR@'HE", ((object[]) null) );
	}

	internal static int GetThreadCounter(  )
	{
		return threadCounter;
	}

	internal static void SetThreadCounter( int a )
	{
		threadCounter = a;
	}

	internal static int GetCounter(  )
	{
		return counter;
	}

	internal static void SetCounter( int a )
	{
		counter = a;
	}

	internal static bool GetFlagA(  )
	{
		return flagA;
	}

	internal static void SetFlagA( bool a )
	{
		flagA = a;
	}

	internal static bool GetFlagB(  )
	{
		return flagB;
	}

	internal static void SetFlagB( bool a )
	{
		flagB = a;
	}
}
