/*
 * Wraps a stream section so that every byte read or written passes through
 * TiffFrameCodec.ReverseBitsIfNeeded with the fill order given at construction.
 */
using System.IO;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class FillOrderStream : ClampedStream
{
    private readonly TiffFillOrders fillOrder;

    public FillOrderStream(TiffFillOrders fillOrder, Stream stream, long position = 0, long length = -1,
        bool suppressDispose = false, bool enableRead = true, bool enableWrite = true, bool enableSeak = true)
        : base(stream, position, length, suppressDispose, enableRead, enableWrite, enableSeak)
    {
        this.fillOrder = fillOrder;
    }

    public override int ReadByte()
    {
        int readByte = base.ReadByte();
        // End of stream (-1) is returned unchanged instead of being passed through the reversal.
        return readByte != -1 ? TiffFrameCodec.ReverseBitsIfNeeded(this.fillOrder, (byte)readByte) : readByte;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        var readed = base.Read(buffer, offset, count);
        // Only the bytes actually read are processed, not the whole requested count.
        TiffFrameCodec.ReverseBitsIfNeeded(this.fillOrder, buffer, offset, readed);
        return readed;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The reversal works on a copy, so the caller's buffer keeps its original bits after the
        // write.
        var copy = new byte[count];
        System.Buffer.BlockCopy(buffer, offset, copy, 0, count);
        TiffFrameCodec.ReverseBitsIfNeeded(this.fillOrder, copy, 0, count);
        base.Write(copy, 0, count);
    }
}
