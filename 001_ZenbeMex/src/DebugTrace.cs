/*
 * Forwards a numeric key to TraceRegistry's record, enter, leave, warn and flag-check calls. Every
 * method carries Conditional("DEBUG"), so callers compiled without DEBUG drop both the call and
 * the evaluation of its argument.
 */
using System.Diagnostics;

internal static class DebugTrace
{
	[ConditionalAttribute("DEBUG")]
	internal static void Trace1(uint key)
	{
		TraceRegistry.Record(key);
	}

	[ConditionalAttribute("DEBUG")]
	internal static void Trace2(uint key)
	{
		TraceRegistry.Enter(key);
	}

	[ConditionalAttribute("DEBUG")]
	internal static void Trace3(uint key)
	{
		TraceRegistry.Leave(key);
	}

	[ConditionalAttribute("DEBUG")]
	internal static void Trace4(uint key)
	{
		TraceRegistry.Warn(key);
	}

	[ConditionalAttribute("DEBUG")]
	internal static void Trace5(uint key)
	{
		TraceRegistry.IsFlagged(key);
	}

	/// <summary>
	/// Records the key only when the registry reports it as flagged.
	/// </summary>
	[ConditionalAttribute("DEBUG")]
	internal static void TraceIfFlagged(uint key)
	{
		if (TraceRegistry.IsFlagged(key))
		{
			TraceRegistry.Record(key);
		}
	}
}
