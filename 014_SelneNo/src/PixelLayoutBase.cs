/*
 * Derives channel positions from a pixel format each time SetPixelFormat is called; the protected
 * index fields hold meaningful values only after that call.
 */
using SelneNo;

internal abstract class PixelLayoutBase : PixelRowConverter3
{
    protected int alphaIndex;

    protected int channel3Offset;
    protected int firstIndex;
    protected int channel2Offset;
    protected bool hasAlpha;
    protected int redIndex;

    private PixelDataFormat sourceFormat;

    public PixelDataFormat GetPixelFormat()
    {
        return sourceFormat;
    }

    public void SetPixelFormat(PixelDataFormat value)
    {
        SetSourceFormatInternal(value);
    }

    private void SetSourceFormatInternal(PixelDataFormat format)
    {
        sourceFormat = format;

        // For Bgr the index starts at 3 and steps down, giving red, second and third channels at
        // 2, 1, 0; other formats step up from -1 to give 0, 1, 2. The alpha index equals the
        // channel count.
        int indexer = -1;
        int step = 1;
        if (format.PixelFormat == SelneNo.PixelFormat.Bgr)
        {
            indexer = 3;
            step = -1;
        }

        firstIndex = 3;
        redIndex = indexer += step;
        channel2Offset = indexer += step;
        channel3Offset = indexer += step;
        hasAlpha = format.ChannelsCount == 4;
        alphaIndex = format.ChannelsCount;
    }
}
