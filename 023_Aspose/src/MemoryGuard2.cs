/*
 * Throws OutOfMemoryException when size exceeds either of two limits; a limit of zero or less is
 * skipped.
 */
using System;

internal static class MemoryGuard2
{
	internal static void CheckAllocation(long size)
	{
		if (GridLimits.GetLimit() > 0 && size > GridLimits.GetLimit())
		{
			throw new OutOfMemoryException();
		}
		if (ArrayCopier.GetLimit() > 0 && size > ArrayCopier.GetLimit())
		{
			throw new OutOfMemoryException();
		}
	}
}
