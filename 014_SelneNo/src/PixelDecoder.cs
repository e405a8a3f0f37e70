/*
 * Decodes rows of pixel samples into one byte buffer, sized at construction from the source's
 * width, height and channel count. The run decoder that does the work is chosen from the source's
 * sample scale and the pixel format string. Callers pick a row with SetRowIndex, then push single
 * bytes through WriteSample or blocks through WriteSamples. Each call advances the write position
 * by the count the decoder reports, and IsComplete asks the decoder whether its buffer is empty.
 */
using SelneNo;
using System;

internal sealed class PixelDecoder
{
    private readonly PixelRunDecoder decoder;
    private int position;
    private readonly Transform2D colorTable;
    private readonly bool alphaEnabled;
    private readonly byte[] buffer;
    private readonly int width;
    private readonly int height;
    private readonly int bitsPerSample;
    private readonly int channelCount;

    public PixelDecoder(DecoderState7 bitmapData, string pixelFormat)
    {
        // Width, height, palette and bits per sample come from the source's GetDepth, GetOffset,
        // GetPalette and GetScale accessors respectively.
        width = bitmapData.GetDepth();
        height = bitmapData.GetOffset();
        colorTable = bitmapData.GetPalette();
        bitsPerSample = bitmapData.GetScale();
        // For these two source kinds the channel count equals the sample scale; for any other
        // source it is 1 for one particular format string and 3 for every other string.
        if (bitmapData is ArgumentPacker || bitmapData is TreeNode4)
        {
            channelCount = bitmapData.GetScale();
        }
        else
        {
            channelCount = pixelFormat == StringTable.GetString(1522695909) ? 1 : 3;
        }
        alphaEnabled = bitmapData.HasCenteredBounds();
        // Must follow the width, height and channel count assignments, because the buffer length
        // is computed from them; moving it earlier would allocate an empty buffer.
        buffer = new byte[GetBufferLength()];
        decoder = GetQuavalior(bitmapData, pixelFormat);
    }

    private static PixelRunDecoder GetQuavalior(DecoderState7 bitmapData, string pixelFormat)
    {
        // A scale of 1 picks GrayscaleConverter, and a scale of 3 picks one of two decoders
        // depending on tiling. A scale of 4 picks one of the two Cmyk classes for one format
        // string, and otherwise one of two decoders depending on tiling. Any other scale throws
        // NotSupportedException with the format string appended to the message.
        switch (bitmapData.GetScale())
        {
        case 1:
            return new GrayscaleConverter();

        case 3:
            if (bitmapData.IsTiled())
            {
                return new Rgb24PngFormat();
            }
            return new Bgr24Packer();
        case 4:
            if (pixelFormat == StringTable.GetString(1522694853))
            {
                // The first value is inspected only for untiled sources; CmykToRgbConverter is
                // chosen only when that value is a StreamWrapper whose keep-open flag is set, and
                // CmykPixelLoader is chosen in every other case.
                var bitmapData32bpp = bitmapData.IsTiled() ? null : bitmapData.GetValues()[0] as StreamWrapper;
                if (bitmapData32bpp != null && bitmapData32bpp.IsKeepOpen())
                {
                    return new CmykToRgbConverter();
                }

                return new CmykPixelLoader();
            }
            if (bitmapData.IsTiled())
            {
                return new ImagePixelFormatProvider();
            }
            return new Rgba32PixelConverter();
        }

        throw new NotSupportedException(StringTable.GetString(1522703365) + pixelFormat);
    }

    public PixelDataFormat GetPixelFormat()
    {
        return decoder.GetPixelFormat();
    }

    
    public Transform2D GetColorTable()
    {
        return colorTable;
    }

    public int GetSampleCount()
    {
        return GetWidth() * GetChannelCount();
    }

    public int GetStride()
    {
        // The stride is the sample count passed through BitmapConverter.AlignToFourBytes, and both
        // the buffer length and each row's start offset use it.
        return BitmapConverter.AlignToFourBytes(GetSampleCount());
    }

    public int GetBufferLength()
    {
        return GetStride() * GetHeight();
    }

    public bool IsAlphaEnabled()
    {
        return alphaEnabled;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public int GetBitsPerSample()
    {
        return bitsPerSample;
    }

    public int GetChannelCount()
    {
        return channelCount;
    }

    public void SetRowIndex(int row)
    {
        // Resets the write position to the start of the given row, abandoning whatever part of the
        // current row has not been written; with a stride of 16, row 2 starts at byte 32.
        position = row * GetStride();
    }

    public int WriteSample(byte value)
    {
        // The decoder reports how many buffer bytes it wrote, which can be zero, and the position
        // advances by exactly that amount.
        var count = decoder.DecodeByte(value, GetBuffer(), position);
        position += count;
        return count;
    }

    public int WriteSamples(byte[] scanline, int bytesToRead)
    {
        // Like WriteSample, but for up to bytesToRead bytes of the scanline, with the position
        // advancing by the count the decoder returns.
        var count = decoder.DecodeBlock(scanline, GetBuffer(), position, bytesToRead);
        position += count;

        return count;
    }

    public bool IsComplete()
    {
        return decoder.IsBufferEmpty();
    }
}
