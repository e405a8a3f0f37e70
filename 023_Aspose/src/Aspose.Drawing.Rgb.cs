/// <summary>
/// Offers scan entry points: CreateScanResult calls NotSupportedHelper.Throw and then returns null,
/// ScanRegion forwards to it, and ResetContext does nothing.
/// </summary>
internal static class ScanFactory
{
    public static object SyncRoot = new object();

    internal static BlockWriter CreateScanResult(IPriorityHolder holder, int count)
    {
        NotSupportedHelper.Throw();
        return null;
    }

    internal static void ResetContext(IPriorityHolder holder)
    {
    }

    internal static BlockWriter ScanRegion(ImageSource2 source, ImageRegion area, int[] pixels, int count)
    {
        return CreateScanResult((IPriorityHolder)source, count);
    }
}
