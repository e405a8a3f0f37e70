/*
 * Base for decoders that expand packed pixel bytes into an output buffer; DecodeByte returns how
 * far the output position moved, IsBufferEmpty reports no pending bits, and DecodeBlock returns
 * the input count rather than the output advance.
 */
using SelneNo;

internal abstract class PixelRunDecoder
{
    protected byte remainingBits;

    public abstract PixelDataFormat GetPixelFormat();

    public abstract int DecodeByte(byte val, byte[] buffer, int pos);

    protected PixelRunDecoder() { }

    public virtual bool IsBufferEmpty()
    {
        return remainingBits == 0;
    }

    public virtual int DecodeBlock(byte[] buf, byte[] outputBuffer, int pos, int count)
    {
        for (var i = 0; i < count; ++i) pos += DecodeByte(buf[i], outputBuffer, pos);
        return count;
    }
}
