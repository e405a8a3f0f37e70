/*
 * Adds 16-bit horizontal differencing around an inner compressor built from a DeflateBuffer
 * wrapped in a ChannelDepthAdapter. Encode hands the buffer inward first and then turns each row's
 * differences back into samples in place, while Decode converts samples to differences first and
 * then hands the buffer inward. Both treat the buffer as Height rows of Width ushort samples, read
 * and written in the machine's byte order by BitConverter.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class PredictorStream : ChannelCompressor
{
    private readonly ChannelCompressor inner;

    /// <summary>
    /// Initializes a new instance of the <see cref="PredictorStream"/> class.
    /// </summary>
    /// <param name="encodedData">The compressed data.</param>
    /// <param name="imageSize">Size of the image in pixel.</param>
    public PredictorStream(byte[] encodedData, Size imageSize) : base(imageSize, 16)
    {
        DeflateBuffer lzw = new DeflateBuffer(encodedData, imageSize, 16);
        inner = new ChannelDepthAdapter(lzw);
    }

    [SpecialName]
    protected override bool IsPredictive()
    {
        return true;
    }

    /// <summary>
    /// Returns the data held by the wrapped stream.
    /// </summary>
    /// <returns>The data.</returns>
    public override byte[] ExtractBytes()
    {
        return inner.ExtractBytes();
    }

    /// <inheritdoc />
    internal override void Encode(byte[] data)
    {
        // An empty buffer returns without calling the inner stream.
        if (data.Length == 0)
        {
            return;
        }

        inner.Encode(data);

        Decode16(data);
    }

    /// <inheritdoc />
    internal override void Decode(byte[] data)
    {
        if (data.Length == 0)
        {
            return;
        }

        Encode16(data);

        inner.Decode(data);
    }

    private void Encode16(byte[] data)
    {
        int scanlineStart = 0, i, h;
        for (int j = 0; j < GetSize().Height; j++)
        {
            // Rows follow each other at Width*2 bytes with no padding.
            int nextScanlineStart = scanlineStart + (GetSize().Width * 2);
            ushort[] raw = new ushort[GetSize().Width];
            for (i = 0; i < GetSize().Width; i++)
            {
                raw[i] = BitConverter.ToUInt16(data, scanlineStart + (i * 2));
            }

            // Runs right to left so each subtraction uses the neighbour's original sample; ushort
            // arithmetic wraps, so 5 after 10 stores 65531.
            for (h = GetSize().Width - 1; h > 0; h--)
            {
                raw[h] -= raw[h - 1];
                Buffer.BlockCopy(BitConverter.GetBytes(raw[h]), 0, data, scanlineStart + (h * 2), 2);
            }
            scanlineStart = nextScanlineStart;
        }
    }

    private void Decode16(byte[] data)
    {
        int start = 0;
        for (int j = 0; j < GetSize().Height; j++)
        {
            int next = start + (GetSize().Width * 2);
            ushort[] raw = new ushort[GetSize().Width];
            // The first sample stays as is and seeds the running sum: stored 10, 65531 rebuild to
            // 10, 5.
            raw[0] = BitConverter.ToUInt16(data, start);
            for (int i = 1; i < GetSize().Width; i++)
            {
                raw[i] = BitConverter.ToUInt16(data, start + (i * 2));
                raw[i] += raw[i - 1];
                Buffer.BlockCopy(BitConverter.GetBytes(raw[i]), 0, data, start + (i * 2), 2);
            }
            start = next;
        }
    }
}
