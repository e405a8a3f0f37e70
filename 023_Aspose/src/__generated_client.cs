/*
 * Packs 32-bit pixels into 15-bit two-byte values, brightens layer pixels and palettes in place,
 * and reads a colour table that follows the bitmap header to build an indexed image. The loader
 * reads the header into an owner first, then builds the palette from the stream, then decodes with
 * it. FloatPipeline hands float arrays to a writer built on a calibration fitter.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections;

internal sealed class Rgb555Encoder : SurfaceBase
{
    public Rgb555Encoder(SurfaceOwner owner, ByteBuffer buffer)
        : base(owner, buffer, null)
    {
    }

    protected override void EncodePixels(byte[] destination, int[] pixels, IntRect area, RegionBase.RegionLayout layout)
    {
        int y;
        int offset;
        int x;
        int index;
        int packed;
        int height = area.GetHeight();
        int width = area.GetWidth();
        index = 0;
        for (y = 0; y < height; y++)
        {
            // Rows in the destination start layout.count bytes apart, while the pixels array is
            // read contiguously through index across all rows.
            offset = layout.count * y;
            for (x = 0; x < width; x++)
            {
                int pixel = pixels[index++];
                double blue = (double)(pixel & 255);
                double green = (double)(pixel >> 8 & 255);
                double red = (double)(pixel >> 16 & 255);
                // Each channel is scaled to five bits and rounded, so 255 gives 255/8.2258 + 0.5 ≈
                // 31.5, truncated to 31; blue fills bits 0–4, green bits 5–9 and red bits 10–14.
                packed = (int)((blue / 8.225806451612904 + 0.5) * 1.0) & 31 | ((int)((green / 8.225806451612904 + 0.5) * 1.0) & 31) << 5 | ((int)((red / 8.225806451612904 + 0.5) * 1.0) & 31) << 10;
                // The low byte is written first, then the high byte, and the 15-bit value always
                // fits in these two bytes.
                destination[offset++] = (byte)packed;
                destination[offset++] = (byte)((packed & 65280) >> 8);
            }
        }
    }

}

internal sealed class SizedBuffer : LargeImageBuffer
{
    public SizedBuffer(ImageDecoder decoder, int width, int height)
        : base(decoder, width, height)
    {
    }

}

internal sealed class TextureLayerProcessor : RegionWriterBase
{
    private readonly int brightness;

    public TextureLayerProcessor(ColorSpace3 colorSpace, IntRect region, int brightness)
        : base(colorSpace, region)
    {
        this.brightness = brightness;
    }

    protected override void Emit(ElementFactory<IEnumerable<PixelSource>> factory)
    {
        foreach (PixelSource source in factory())
        {
            // Brightness is applied to each source's pixel array in place.
            PixelFilters.AdjustBrightness(source.d(), this.brightness);
        }
    }

    protected override void CanSkipCopy()
    {
        // When there is no colour table, nothing is changed; otherwise the adjusted colours are
        // stored back as a new table.
        ColorTable table = this.IsDisposed().zFiFv();
        if (table != null)
        {
            int[] colors = table.R0iFd();
            PixelFilters.AdjustBrightness(colors, this.brightness);
            this.IsDisposed().zFiFd(new ArrayColorTable(colors));
        }
    }
}

internal sealed class TextureLoader : Document
{
    public ImageBase Load(ByteBuffer stream, DecodeOptions3 options)
    {
        SurfaceOwner owner = new SurfaceOwner();
        owner.d(stream);
        ColorTable palette = TextureLoader.ReadPalette(stream, owner);
        IndexedDecoder decoder = DecoderFactory2.d(stream, new SurfaceOwner(owner), ArrayColorTable.d(palette), options);
        TransparencyChunk image = TransparencyChunk.d(owner, palette, decoder);
        decoder.d(image);
        if (options != null && options.B != null)
        {
            image.HFiFd(options.B);
        }
        return image;
    }

    private static ColorTable ReadPalette(ByteBuffer stream, SurfaceOwner owner)
    {
        BitmapInfoHeader header = owner.lzt();
        byte[] entry;
        int i;
        int bitCount = header.GetHeight();
        // A zero colour count with this flags value means there is no table when the bit count is
        // zero or above eight.
        if ((header.ColorsUsed() == 0u) && (header.GetFlags() != 827611204u))
        {
            if (bitCount == 0)
            {
                return null;
            }
            if (bitCount > 8)
            {
                return null;
            }
        }
        ColorTable palette = null;
        int count;
        // The table begins 14 bytes in, after the owner's offset and the header length read from
        // the flags.
        int tableStart = 14 + owner.d().d() + (int)((RecordHeader)header).GetFlags();
        int entrySize;
        int[] colors;
        int position = tableStart;
        // Entries take three bytes when that value is 12, otherwise four, with only the first
        // three read as colour.
        entrySize = (((RecordHeader)header).GetFlags() == 12u) ? 3 : 4;
        // The entry count is the space between the table start and the owner's value, divided by
        // the entry size.
        count = (int)((long)owner.v() - tableStart) / entrySize;
        if (count > 0)
        {
            colors = new int[count];
            stream.sziFd((long)position, SeekMode.Begin);
            entry = new byte[entrySize];
            for (i = 0; i < count; i++)
            {
                stream.sziFd(entry);
                // The bytes are read as blue, green, red, and the top byte is set so every colour
                // is fully opaque.
                colors[i] = (int)(-16777216 | entry[2] << 16 | entry[1] << 8 | entry[0]);
            }
            palette = new ArrayColorTable(colors);
        }
        else if (bitCount == 1)
        {
            palette = BufferFactory.d();
        }
        return palette;
    }

}

internal sealed class FloatPipeline
{
    private RefinerBase refiner;
    private CurveEvaluator evaluator;
    public FloatPipeline()
    {
        refiner = new CalibrationFitter();
        evaluator = new FloatWriter(this.refiner);
    }

	public void Write(float[] values) {
        // The second argument is always null.
        evaluator.wJiFd(values, null);
    }
}

internal sealed class ParseException7 : Exception
{
}
