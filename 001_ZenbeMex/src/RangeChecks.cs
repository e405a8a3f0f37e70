/*
 * Bound checks that cast to unsigned, so a negative index becomes a huge value (-1 gives
 * 4294967295) and fails the single comparison.
 */
using System;
using System.Runtime.CompilerServices;

internal static class RangeChecks
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsIndexInRange<T>(ItemList<T> list, int index)
	{
		return (uint)index < (uint)list.GetCount();
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsIndexInBuffer<T>(SpanView<T> span, int index)
	{
		return (uint)index < (uint)span.Length();
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static bool IsRangeValid(int length, int start, int count)
	{
		// In 32-bit processes the check is split into two steps; otherwise start plus count is
		// summed as ulong, which cannot overflow.
		if (IntPtr.Size == 4)
		{
			if ((uint)start > (uint)length)
			{
				return false;
			}
			if ((uint)count > (uint)(length - start))
			{
				return false;
			}
		}
		else if ((uint)length < (ulong)(uint)start + (ulong)(uint)count)
		{
			return false;
		}
		return true;
	}
}
