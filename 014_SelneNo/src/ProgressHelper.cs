/*
 * Wrappers around progress info that accept null. Each one returns false when the source or its
 * info is missing. Otherwise it raises the maximum and returns true, or it forwards a notification
 * and returns that call's result.
 */
using SelneNo.ProgressManagement;

internal sealed class ProgressHelper
{
	public ProgressHelper()
	{
	}

	internal static bool AddToMax(IProgressSource2 source, int amount)
	{
		if (source == null || source.GetProgressInfo() == null)
		{
			return false;
		}
		ProgressEventHandlerInfo info = source.GetProgressInfo();
		info.SetMaxValue(info.MaxValue + amount);
		return true;
	}

	internal static bool AddToMax(ProgressEventHandlerInfo info, int amount)
	{
		if (info == null)
		{
			return false;
		}
		info.SetMaxValue(info.MaxValue + amount);
		return true;
	}

	internal static bool HasEvent(IProgressSource2 source, EventType eventType)
	{
		if (source == null || source.GetProgressInfo() == null)
		{
			return false;
		}
		return source.GetProgressInfo().Notify(eventType);
	}

	internal static bool HasEvent(ProgressEventHandlerInfo info, EventType eventType)
	{
		if (info == null)
		{
			return false;
		}
		return info.Notify(eventType);
	}

	internal static bool HasEvent(IProgressSource2 source, EventType eventType, int step)
	{
		// A step that would carry Value past MaxValue is refused before anything is sent: at Value
		// 95 and MaxValue 100, a step of 10 returns false. Otherwise the increment is stored first
		// and then passed to Notify.
		if (source == null || source.GetProgressInfo() == null || source.GetProgressInfo().Value + step > source.GetProgressInfo().MaxValue)
		{
			return false;
		}
		ProgressEventHandlerInfo info = source.GetProgressInfo();
		EventType type = eventType;
		int increment;
		source.GetProgressInfo().SetIncrement(increment = step);
		return info.Notify(type, increment);
	}
}
