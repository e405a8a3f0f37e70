/*
 * Formats the current time twice, the first result serving as the second's format, then validates
 * it.
 */
using System;

internal sealed class ClockCheck
{
	internal static bool IsClockValid()
	{
		return DateTimeValidator.IsValid(DateTime.Now.ToString(DateTime.Now.ToString(StringPool.Lookup(-187747816))));
	}
}
