/*
 * Throws OutOfMemoryException when a size exceeds MemoryLimit's allocation limit or ArrayCopier's
 * maximum. A limit of zero or below turns that check off.
 */
using System;

internal static class MemoryLimitGuard
{
    internal static void ThrowIfTooLarge(long valueToAllocate)
    {
        if ((MemoryLimit.GetAllocationLimit() > 0 && (valueToAllocate) > MemoryLimit.GetAllocationLimit())
            || (ArrayCopier.GetMaxAllocationSize() > 0 && (valueToAllocate) > ArrayCopier.GetMaxAllocationSize()))
        {
            throw new OutOfMemoryException();
        }
    }
}
