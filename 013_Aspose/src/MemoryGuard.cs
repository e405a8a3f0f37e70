/// <summary>
/// Throws OutOfMemoryException when a requested size exceeds either of two configured limits; a
/// limit of zero or less is not checked.
/// </summary>
internal static class MemoryGuard
{
    internal static void EnsureAllocation(long size)
    {
        if (BuildFlags.d() > 0 && size > BuildFlags.d() || IntArrayChunker.d() > 0 && size > IntArrayChunker.d())
        {
            throw new System.OutOfMemoryException();
        }
    }
}
