/// <summary>
/// Provides CreateNull, which ignores its options and always returns null.
/// </summary>
internal static class NullFactory
{
    public static ISegmentSource CreateNull(RasterExportOptions options)
    {
        return null;
    }
}
