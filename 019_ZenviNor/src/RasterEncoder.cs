using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Decodes a JPEG segment into 8-bit pixel data and records the frame's bit depth.
/// </summary>
internal sealed class RasterEncoder : CadTableBase, IDataHolder
{
    private PixelBuffer8<byte> pixelData;
    private int bitDepth;
    private CacheNode data;

    public PixelBuffer8<byte> PixelData()
    {
        return pixelData;
    }

    public int BitDepth()
    {
        return bitDepth;
    }

    private void SetBitDepth(int value)
    {
        bitDepth = value;
    }

    public CacheNode GetData()
    {
        return data;
    }

    public void SetData(CacheNode value)
    {
        data = value;
    }

    public void Encode(JpegSegmentReader reader, Rectangle bounds)
    {
        StreamContainer source = reader.Source;
        // Rewinds the source so decoding always starts at the first byte, whatever an earlier
        // reader consumed.
        source.Position = 0L;

        var decoderState = new JpegDecoderState();
        decoderState.SetImageBounds(bounds);
        decoderState.SetData(GetData());
        PixelBuffer8<byte>[] components = decoderState.ReadComponents(source);
        try
        {
            var decoder = new PixelDecoder2();
            decoder.SetData(GetData());
            pixelData = decoder.Decode(components, decoderState.GetFrame(), decoderState.GetImageBounds());

            SetBitDepth(decoderState.GetFrame().GetBitDepth());
            // Scaling runs after Decode, because it rewrites the decoded pixelData in place.
            ScaleToByteRange(decoderState.GetFrame().GetPrecision());
        }
        finally
        {
            // The per-component buffers are only needed by Decode and are released once decoding
            // ends.
            foreach (PixelBuffer8<byte> component in components)
            {
                ((IDisposable)component).Dispose();
            }
        }
    }

    /// <summary>
    /// Stretches samples of a precision below 8 bits to the full byte range.
    /// </summary>
    private void ScaleToByteRange(int precision)
    {
        if (precision < 8)
        {
            // For example, precision 4 gives maxValue 15, so sample 15 becomes 255 and sample 7
            // becomes 119; the product fits in int before division.
            int maxValue = (1 << precision) - 1;
            IList<byte> values = pixelData.GetValues();
            int count = values.Count;
            for (int i = 0; i < count; i++)
            {
                values[i] = (byte)(values[i] * 255 / maxValue);
            }
        }
    }
}
