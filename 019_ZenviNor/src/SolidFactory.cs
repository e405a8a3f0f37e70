/// <summary>
/// Creates pixel buffers of a given size, either in memory (SampleGrid) or backed by disk
/// (ComplexPixelStream). Auto mode and the three-argument overload try memory first and fall back
/// to disk when allocation throws OutOfMemoryException. Choosing disk also switches the global
/// cache type to disk-only, a process-wide setting that persists after the call.
/// </summary>
internal static class SolidFactory {
    internal static IPixelBuffer Create(int width, int height, Complex options, AllocationMode mode) {
        switch (mode) {
        case AllocationMode.Auto:
            return CreateWithFallback(width, height, options);
        case AllocationMode.Memory:
            return CreateInMemory(width, height, options);
        case AllocationMode.Disk:
            return CreateOnDisk(width, height, options);
        default:
            // Any other mode value, such as an undefined integer cast to AllocationMode, throws.
            throw new System.ArgumentException(ResourceStrings2.GetString(-923425775));
        }
    }
    internal static IPixelBuffer Create(int width, int height, Complex options) {
        return CreateWithFallback(width, height, options);
    }
    private static IPixelBuffer CreateInMemory(int width, int height, Complex options) {
        return new SampleGrid(width, height, options);
    }
    private static IPixelBuffer CreateWithFallback(int width, int height, Complex options) {
        IPixelBuffer buffer;
        try {
            buffer = CreateInMemory(width, height, options);
        } catch (System.OutOfMemoryException) {
            buffer = CreateOnDisk(width, height, options);
        }
        return buffer;
    }
    private static IPixelBuffer CreateOnDisk(int width, int height, Complex options) {
        // Changes the shared static cache setting before the buffer exists, so later cache use
        // elsewhere is affected too.
        ZenviNor.Cache.CacheType = ZenviNor.CacheType.CacheOnDiskOnly;
        return new ComplexPixelStream(width, height, options);
    }
}
