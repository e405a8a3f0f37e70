/// <summary>
/// Holds width, height, depth, an unsigned offset and length, and a byte list, all zero or null by
/// default.
/// </summary>
internal sealed class ImageHeaderInfo
{
    private int width = 0;
    private int height = 0;
    private int depth = 0;
    private uint offset = 0;
    private uint length = 0;
    private System.Collections.Generic.IList<byte> data = null;
    public ImageHeaderInfo()
    {
    }
}
