/*
 * Abstract base that stores a pixel format and derives three channel indices, an alpha flag and a
 * channel count from it. Calling SetPixelFormat recomputes all of them.
 */
using SelneNo;

internal abstract class PixelLayout : PixelConverter2
{
    protected int bufSize;
    protected int nColors;
    protected int nLeft;
    protected int nFromLast;
    protected bool hasAlphaChannel;
    protected int channelsCount;

    private PixelDataFormat pixelFormat;

    protected PixelLayout()
    {
    }

    public PixelDataFormat GetPixelFormat()
    {
        return pixelFormat;
    }

    public void SetPixelFormat(PixelDataFormat format)
    {
        InitializeLayout(format);
    }

    private void InitializeLayout(PixelDataFormat format)
    {
        pixelFormat = format;
        var clrMask = -1;
        var colorChannelSign = 1;
        if (format.PixelFormat == PixelFormat.Bgr)
        {
            clrMask = 3;
            colorChannelSign = -1;
        }

        bufSize = 3;
        // Each step adds the sign to the running value. Other formats give 0, 1 and 2, while Bgr
        // starts at 3 and counts down to give 2, 1 and 0.
        nColors = (clrMask = clrMask + colorChannelSign);
        nLeft = (clrMask = clrMask + colorChannelSign);
        nFromLast = (clrMask = clrMask + colorChannelSign);
        // Only a format with four channels sets hasAlphaChannel.
        hasAlphaChannel = format.ChannelsCount == 4;
        channelsCount = format.ChannelsCount;
    }
}
