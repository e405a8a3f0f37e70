/*
 * Throws OutOfMemoryException when a requested size exceeds either configured limit; a limit of
 * zero or below disables that check.
 */
using System;

static class MemoryLimitGuard
{
    #region me1
    internal static void CheckAllocation(long a)
    {
        if (MemoryLimits.GetMaxBufferSize() > 0 && a > MemoryLimits.GetMaxBufferSize() || ArrayHelper2.GetMaxAllocationSize() > 0 && a > ArrayHelper2.GetMaxAllocationSize())
            throw new OutOfMemoryException();
    }
    #endregion
}
