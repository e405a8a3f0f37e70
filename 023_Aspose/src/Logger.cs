/*
 * Routes exception reporting through WriteMessage; only LogException forwards anything, passing
 * the exception's text, or null when it is null.
 */
using System;

[MarkerAttribute2]
internal static class Logger
{
	[MarkerAttribute2]
	public static void WriteMessage(string message)
	{
	}

	[MarkerAttribute2]
	public static void TraceException(Exception exception)
	{
	}

	[MarkerAttribute2]
	public static void LogException(Exception exception)
	{
		WriteMessage(exception?.ToString());
	}

	[MarkerAttribute2]
	public static void DebugException(Exception exception)
	{
	}
}
