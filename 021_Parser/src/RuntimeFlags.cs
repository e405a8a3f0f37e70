/*
 * Keeps a per-thread integer, plus a process-wide counter and two flags, as static fields, and
 * routes three calls through the LicenseEngineProvider dispatcher.
 */
using System;

internal sealed class RuntimeFlags
{
	/// <summary>
	/// Each thread sees its own copy, starting at zero.
	/// </summary>
	[ThreadStatic]
	private static int threadValue;

	private static int counter;

	private static bool enabled;

	private static bool active;

	/// <summary>
	/// Initializes the RuntimeFlags type.
	/// </summary>
	static RuntimeFlags()
	{
		// Runs once, the first time the type is touched, before any of its members execute.
		LicenseEngineProvider.GetDispatcher().Execute(LicenseEngineProvider.GetStream(), "!B)el1GU[r", null);
    }

	static internal void Initialize()
	{
		LicenseEngineProvider.GetDispatcher().Execute(LicenseEngineProvider.GetStream(), "M`*FL1GU\\!", null);
    }

	static internal int ReadCount()
	{
		// The unboxing cast throws unless the dispatcher returns a boxed Int32.
		return (Int32)LicenseEngineProvider.GetDispatcher().ExecuteFunction(LicenseEngineProvider.GetStream(), "#W=Os1GU[B", null);
    }

	static internal int GetThreadValue()
	{
           return threadValue;
    }

	static internal void SetThreadValue(int value)
	{
        threadValue = value;
    }

	static internal int GetCounter()
	{
             return counter;
    }

	static internal void SetCounter(int value)
	{
             counter = value;
    }

	static internal bool GetEnabled()
	{
           return enabled;
    }

	static internal void SetEnabled(bool value)
	{
           enabled = value;
    }

	static internal bool GetActive()
	{
            return active;
    }

	static internal void SetActive(bool value)
	{
            active = value;
    }
}
