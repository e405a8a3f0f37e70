/*
 * Wraps another ChannelCompressor of the same size and depth and converts the byte order of
 * samples around its decode and encode steps. DecodeData lets the wrapped decoder fill the buffer
 * first. It then rewrites the first width×height samples in place: 8-bit samples are copied
 * unchanged, and 16-bit samples are read big-endian and stored in BitConverter's platform order.
 * EncodeData does the reverse conversion into a temporary buffer through CadBinaryWriter2, then
 * hands the result to the wrapped decoder's WriteData. GetData is delegated, and RequiresPadding
 * is always true.
 */
using System;
using System.IO;

internal sealed class ChannelDepthAdapter : ChannelCompressor
{
    private readonly ChannelCompressor baseDecoder;

    public ChannelDepthAdapter(ChannelCompressor baseDecoder) : base(baseDecoder.GetSize(), baseDecoder.GetDepth())
    {
        this.baseDecoder = baseDecoder;
    }

    protected override bool RequiresPadding
    {
        get { return true; }
    }

    public override byte[] GetData()
    {
        return this.baseDecoder.GetData();
    }

    internal override void DecodeData(byte[] stream)
    {
        this.baseDecoder.DecodeData(stream);
        // Despite its name, this holds the pixel count; with zero pixels the buffer is left
        // exactly as the wrapped decoder produced it.
        int height = this.GetSize().Width * this.GetSize().Height;
        if (height == 0)
        {
            return;
        }

        // A separate buffer is needed because the reader is still consuming the original array;
        // any bytes past pixelCount × bytesPerPixel stay zero and are copied back over the
        // stream's tail.
        byte[] buffer = new byte[stream.Length];
        int i = 0;
        // For depth 16 this is 2, so a 4×3 image converts 12 samples, 24 bytes in all.
        int bytesPerPixel = this.baseDecoder.GetDepth() >> 3;
        using (MemoryStream memoryStream = new MemoryStream(stream))
        {
            BinaryStreamReader container = new BinaryStreamReader(memoryStream);
            while (i < height * bytesPerPixel)
            {
                switch (this.baseDecoder.GetDepth())
                {
                    case 8:
                        byte val = container.ReadByte();
                        buffer[i] = val;
                        i++;
                        break;
                    case 16:
                        System.Buffer.BlockCopy(BitConverter.GetBytes(container.ReadBigEndianInt16()), 0, buffer, i, bytesPerPixel);
                        i += bytesPerPixel;
                        break;
                    default:
                        throw new Exception("Depth is not supported");
                }
            }
        }

        System.Buffer.BlockCopy(buffer, 0, stream, 0, buffer.Length);
    }

    internal override void EncodeData(byte[] stream)
    {
        // An empty stream skips conversion and is passed straight to WriteData.
        if (stream.Length != 0)
        {
            byte[] temp = new byte[stream.Length];
            using (MemoryStream memoryStream = new MemoryStream(temp))
            {
                var container = new CadBinaryWriter2(memoryStream);
                switch (this.baseDecoder.GetDepth())
                {
                    case 8:
                        container.WriteBytes(stream, 0, stream.Length);
                        break;
                    case 16:
                        // Each pair of bytes is read as an Int16 in BitConverter's platform order
                        // and handed to WriteInt16, which assumes an even stream length.
                        for (int i = 0; i < stream.Length; i += 2)
                        {
                            byte[] data = new byte[2];
                            System.Buffer.BlockCopy(stream, i, data, 0, 2);
                            container.WriteInt16(BitConverter.ToInt16(data, 0));
                        }

                        break;
                    default:
                        throw new Exception("Depth is not supported");
                }

                container.Flush();
                // Only the local parameter is reassigned, so the caller's array is untouched and
                // WriteData receives the converted copy.
                stream = temp;
            }
        }

        this.baseDecoder.WriteData(stream);
    }
}
