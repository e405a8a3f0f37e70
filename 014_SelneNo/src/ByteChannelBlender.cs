/*
 * BlendChannel passes MixChannels the amount by which srcCh exceeds 255 minus dstCh, floored at 0;
 * for example, dst 200 and src 100 give 45.
 */
using AI = SelneNo;
//blends color with parameters

sealed class ByteChannelBlender : PixelBlender3
{
    public override byte BlendChannel(byte dstCh, byte srcCh, byte dstCh1, byte srcCh1, byte a)
    {
        var div = srcCh < (255 - dstCh) ? 0 : srcCh - (255 - dstCh);
        byte result = MixChannels(dstCh, div, dstCh1);
        return result;
    }
}
