/*
 * Throws OutOfMemoryException when size exceeds either configured limit; a limit of zero or less
 * turns that check off.
 */
using System;

internal static class MemoryGuard
{
	internal static void CheckAllocation(long size)
	{
		if (BitmapAllocator.GetMaxPixelCount() > 0 && size > BitmapAllocator.GetMaxPixelCount())
			throw new OutOfMemoryException();
		if (ArrayUtils.GetAllocationLimit() > 0 && size > ArrayUtils.GetAllocationLimit())
			throw new OutOfMemoryException();
	}
}
