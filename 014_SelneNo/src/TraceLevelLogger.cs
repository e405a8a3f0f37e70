/*
 * Sends each message to every listener in Trace.Listeners as a trace event with a fixed source
 * name and event id 0, after mapping TraceLevel to TraceEventType. The stored level is read and
 * written only through GetLevel and SetLevel.
 */
using System;
using System.Diagnostics;

internal sealed class TraceLevelLogger : ILogger2
{
	private TraceLevel level;

	public TraceLevelLogger()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public System.Diagnostics.TraceLevel GetLevel()
	{
		return level;
	}

	public void SetLevel(System.Diagnostics.TraceLevel value)
	{
		level = value;
	}

	private TraceEventType ToEventType(System.Diagnostics.TraceLevel traceLevel)
	{
		switch (traceLevel)
		{
		case System.Diagnostics.TraceLevel.Error:
			return TraceEventType.Error;
		case System.Diagnostics.TraceLevel.Warning:
			return TraceEventType.Warning;
		case System.Diagnostics.TraceLevel.Info:
			return TraceEventType.Information;
		case System.Diagnostics.TraceLevel.Verbose:
			return TraceEventType.Verbose;
		default:
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523566259));
		}
	}

	[ByteValue(1)]
	public void Log(System.Diagnostics.TraceLevel traceLevel, string message, [DataTag(2)] Exception exception)
	{
		// Returning here for Off keeps ToEventType from reaching its throwing default branch.
		if (traceLevel == TraceLevel.Off)
		{
			return;
		}
		// One cache is shared, so every listener receives the same captured event context.
		TraceEventCache traceEventCache = new TraceEventCache();
		TraceEventType eventType = ToEventType(traceLevel);
		foreach (TraceListener traceListener in Trace.Listeners)
		{
			// Listeners that are not thread-safe are locked on themselves for the call.
			if (!traceListener.IsThreadSafe)
			{
				lock (traceListener)
				{
					traceListener.TraceEvent(traceEventCache, StringTable.GetString(1523566244), eventType, 0, message);
				}
			}
			else
			{
				traceListener.TraceEvent(traceEventCache, StringTable.GetString(1523566244), eventType, 0, message);
			}
			if (Trace.AutoFlush)
			{
				traceListener.Flush();
			}
		}
	}
}
