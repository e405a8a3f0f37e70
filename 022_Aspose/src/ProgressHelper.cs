/*
 * Reaches a reporter's handler info only when both the reporter and wju() are non-null. Otherwise
 * each method returns false, so callers need no null checks of their own.
 */
using Aspose.PSD.ProgressManagement;

internal sealed class ProgressHelper
{
	internal static bool TryExtendMaximum(ProgressReporter a, int b)
	{
		if (a == null || a.wju() == null)
		{
			return false;
		}
		ProgressEventHandlerInfo progressEventHandlerInfo = a.wju();
		progressEventHandlerInfo.aohq(progressEventHandlerInfo.MaxValue + b);
		return true;
	}

	internal static bool TryRaiseEvent(ProgressReporter a, EventType b)
	{
		return a != null && a.wju() != null && a.wju().aohq(b);
	}

	/// <summary>
	/// Refuses a step that would pass the maximum: with Value 8 and MaxValue 10, c = 3 returns
	/// false and c = 2 proceeds.
	/// </summary>
	internal static bool TryRaiseEventAt(ProgressReporter a, EventType b, int c)
	{
		if (a == null || a.wju() == null || a.wju().Value + c > a.wju().MaxValue)
		{
			return false;
		}
		ProgressEventHandlerInfo progressEventHandlerInfo = a.wju();
		a.wju().aohr(c);
		return progressEventHandlerInfo.aohq(b, c);
	}
}
