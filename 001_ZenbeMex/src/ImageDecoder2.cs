/*
 * Wraps an image built by HeaderInfo from raw bytes and an optional crop, and writes it as a
 * binary block whose entries give size, colour format, bits per component and optional mask and
 * palette references. BeforeWrite runs ParseImage, which streams the image data and builds
 * separate palette and mask blocks. If parsing throws, an error is logged and the image is rebuilt
 * from ImageCodecHelper.LoadProfileBytes and parsed again. WriteContent reads m_palette,
 * m_paletteSize and m_maskBlock, which only ParseImage sets. WriteExtra writes those blocks after
 * the base content.
 */
using System;

internal sealed class ImageDecoder2 : BinaryBlockWriter, INameProvider2
{
    private HeaderInfo m_image;
    private EmbeddedBinaryBlock m_maskBlock;
    private BinaryBlockWriter m_palette;
    private int m_paletteSize;
    private readonly string m_name;

    internal ImageDecoder2(ElementContext context, string name, byte[] data, CropRectangle crop) : base(context)
    {
        m_image = HeaderInfo.Create(context, data, crop);
        m_name = name;
    }

    /// <summary>
    /// Only applies the matrix to the wrapped image header; nothing is written to any output here.
    /// </summary>
    public void WriteTo(TransformMatrix matrix)
    {
        m_image.Transform(matrix);
    }

    protected override void BeforeWrite()
    {
        try
        {
             ParseImage();
        }
        catch (OutOfMemoryException)
        {
            // OutOfMemoryException gets its own log message; every other exception falls to the
            // general catch below, and both end in the same fallback.
            GetSource().SetProperty(LogLevel.Error, StringTable2.Lookup(-2076958368));
            RemoveImage();
        }
        catch
        {
            GetSource().SetProperty(LogLevel.Error, StringTable2.Lookup(-2076958275));
            RemoveImage();
        }
    }

    private void RemoveImage()
    {
        // The fallback image has no crop; an exception from this second parse is not caught here
        // and propagates out of BeforeWrite.
        m_image = HeaderInfo.Create(GetSource(), ImageCodecHelper.LoadProfileBytes(), null);
        this.ParseImage();
    }

    private void ParseImage()
    {
        m_image.WriteData(Output());
        // A palette block is built only for a non-empty palette, otherwise m_palette stays null
        // and WriteExtra skips it.
        if (m_image.GetPalette() != null && m_image.GetPalette().Length > 0)
        {
            WritePalette(m_image.GetPalette());
        }
        if (m_image.GetMaskData() != null && m_image.GetMaskData().Length > 0)
        {
            // The mask block takes the image's width and height together with the mask's own
            // depth.
            m_maskBlock = new EmbeddedBinaryBlock(GetSource(), m_image.GetMaskData(), m_image.GetSize().GetWidth(), m_image.GetSize().GetHeight(), m_image.GetMaskDepth());
        }
    }

    protected override void WriteExtra(IClipboardLoader loader)
    {
        base.WriteExtra(loader);
        if (m_palette != null)
        {
            m_palette.WriteTo(loader);
            // Clearing the reference after writing means a second WriteExtra call does not emit
            // the block again.
            m_palette = null;
        }
        if (m_maskBlock != null)
        {
            m_maskBlock.WriteTo(loader);
            m_maskBlock = null;
        }
    }

    private void WritePalette(ColorValue2[] colors)
    {
        m_palette = new BinaryBlockWriter(GetSource());
        // Each colour becomes three bytes (red, green, blue), so 256 colours give a 768-byte
        // block; the byte casts keep only the low 8 bits.
        m_paletteSize = colors.Length;
        for (int i = 0; i < m_paletteSize; i++)
        {
            m_palette.Output().WriteByte((byte)colors[i].GetRed());
            m_palette.Output().WriteByte((byte)colors[i].GetGreen());
            m_palette.Output().WriteByte((byte)colors[i].GetBlue());
        }
    }

    internal override Compressor SelectFormatter()
    {
        return m_image.GetCompressor();
    }

    internal override void WriteContent(IBinaryWriter writer)
    {
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076951946));
        writer.WriteStringEntry(StringTable2.Lookup(-2076965690), StringTable2.Lookup(-2076958224));
        writer.WriteIntEntry(StringTable2.Lookup(-2076958237), m_image.GetSize().GetWidth());
        writer.WriteIntEntry(StringTable2.Lookup(-2076958690), m_image.GetSize().GetHeight());
        // Indexed images write an array: the format name, a key, the highest palette index (256
        // entries give 255) and a reference to the palette block.
        if (m_image.GetColorFormat() == ColorFormat.GetIndexed())
        {
            writer.WriteKey(StringTable2.Lookup(-2076950712));
            writer.BeginArray();
            writer.WriteKey(m_image.GetColorFormat().GetName());
            writer.WriteKey(StringTable2.Lookup(-2076951751));
            writer.WriteSpace();
            writer.WriteInt(m_paletteSize - 1);
            writer.WriteSpace();
            writer.WriteReference(m_palette);
            writer.EndArray();
        }
        else
        {
            writer.WriteStringEntry(StringTable2.Lookup(-2076950712), m_image.GetColorFormat().GetName());
        }
        writer.WriteIntEntry(StringTable2.Lookup(-2076950649), m_image.GetBitsPerComponent());
        if (m_maskBlock != null)
        {
            // The mask reference appears only when ParseImage found non-empty mask data.
            writer.WriteReferenceEntry(StringTable2.Lookup(-2076951601), m_maskBlock);
        }
        if (m_image.IsMask())
        {
            writer.WriteBoolEntry(StringTable2.Lookup(-2076958712), true);
        }
    }

    public string GetName()
    {
        return m_name;
    }

    string INameProvider2.DisplayName()
    {
        return DisplayName();
    }
}
