/*
 * A static front over one shared ITextMetrics, which is created from the default PoolFactory when
 * the type initializes. Each method forwards its number straight to that object.
 */
using System;

internal sealed class TableStyleCache
{
    // prevent instantiating
    private TableStyleCache()
    { }

    private static readonly ITextMetrics encodingInfo
        = PoolFactory.GetDefault().CreateMetrics();

    public static FallbackNode GetEntry(int field)
    {
        // Only GetEntry rejects negative numbers; the other methods pass any value through.
        if (field < 0)
            throw new IndexOutOfRangeException();
        return encodingInfo.GetMetrics(field);
    }
    public static FallbackRecord GetRecord(int encodingNumber)
    {
        return encodingInfo.GetGlyph(encodingNumber);
    }
    public static bool Matches(int encodingNumber, float latin, float eastAsia)
    {
        return encodingInfo.HitTest(encodingNumber, latin, eastAsia);
    }
    public static string GetName(int encodingNumber)
    {
        return encodingInfo.GetFontName(encodingNumber);
    }
}
