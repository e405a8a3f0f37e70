/// <summary>
/// Static helper whose handle creation calls Maintenance.d and hands back its result. The buffer
/// overload forwards only the image and size.
/// </summary>
internal static class ProcessingHelper
{
    public static object SyncRoot = new object();
    
    public static cV CreateHandle(IIntProvider provider, int size)
    {
        Maintenance.d();
        return null;
    }
    
    public static void Release(IIntProvider provider)
    {
    }
    
    /// <summary>
    /// The image must implement IIntProvider for the cast to succeed. The region and buffer
    /// arguments are not passed on.
    /// </summary>
    public static cV CreateHandleFromBuffer(RasterImageBase image, BlockRegion region, int[] buffer, int size)
    {
        return ProcessingHelper.CreateHandle(((IIntProvider)(image)), size);
    }
}
