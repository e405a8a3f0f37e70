/*
 * Models a PSD image whose pixel values are remapped through lookup tables. The tables come from a
 * ChunkedPayloadBlock found among the image resources. The constructor rejects Bitmap, Indexed and
 * Multichannel color modes, stores the resources and then locates the block. Any failure disposes
 * the partly built instance and rethrows. The hidden and visible state is kept as the block's
 * compressed flag.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Represents a PSD image whose pixels are mapped through a color table.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class PsdPaletteImage : PsdImageBase
{
    [Serialized]
    private ChunkedPayloadBlock colorTableBlock;

    [DefaultConstructor]
    private protected PsdPaletteImage()
    {
    }

    internal PsdPaletteImage(PsdHeader header, ImageHeaderBase[] resources)
        : base(header, (IColorPalette)null, resources)
    {
        try
        {
            ColorModes colorMode = header.GetColorMode();
            if (colorMode == ColorModes.Bitmap
                || colorMode == ColorModes.Indexed
                || colorMode == ColorModes.Multichannel)
            {
                throw new PsdFormatException2(StringTable.GetString(1522712651));
            }

            this.SetResources(resources);
            this.FindColorTableBlock(resources);
        }
        catch
        {
            this.Dispose();
            throw;
        }
    }

    public bool IsHidden()
    {
        return this.colorTableBlock.IsCompressed();
    }

    public void SetHidden(bool value)
    {
        // When the value is unchanged, the block is left untouched.
        if (value == this.colorTableBlock.IsCompressed())
        {
            return;
        }

        this.colorTableBlock.SetCompressed(value);
    }

    public bool IsVisible2()
    {
        return !this.IsHidden();
    }

    public void SetVisible2(bool value)
    {
        this.SetHidden(!value);
    }

    public PixelPacker GetColorTable()
    {
        return this.colorTableBlock.GetCurrentBlock();
    }

    internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rectangle, int[] pixels, Point sourcePoint, Point destinationPoint)
    {
        byte[][] tables = this.GetLookupTables();
        int channelCount = this.GetColorTable().GetBitDepth();
        byte[] channels = new byte[channelCount];
        // An empty table set throws before any pixel is changed.
        if (tables.Length == 0)
        {
            throw new PsdImageException(StringTable.GetString(1522712811));
        }

        for (int i = 0; i < pixels.Length; i++)
        {
            this.WriteColorPixel(pixels[i], ref channels);
            for (int channel = 0; channel < channelCount - 1; channel++)
            {
                // Each channel except the last goes through its own table (channel + 1) and then
                // through the shared table 0. For example, channel 0 with value 10 becomes
                // tables[0][tables[1][10]]. The last channel keeps the value written by
                // WriteColorPixel.
                channels[channel] = tables[channel + 1][channels[channel]];
                channels[channel] = tables[0][channels[channel]];
            }

            // Alpha is taken from the top byte of the original pixel before that pixel is
            // overwritten.
            pixels[i] = this.GetArgbPixel(channels, (byte)(pixels[i] >> 24));
        }

        return new Pair2<int[], Rectangle>(pixels, rectangle);
    }

    private byte[][] GetLookupTables()
    {
        return this.colorTableBlock.GetCurrentBlock().GetChannelTables();
    }

    private void FindColorTableBlock(ImageHeaderBase[] resources)
    {
        foreach (ImageHeaderBase resource in resources)
        {
            object item = resource;
            // When several resources match, the last one wins.
            if (item is ChunkedPayloadBlock)
            {
                this.colorTableBlock = (ChunkedPayloadBlock)item;
            }
        }

        if (this.colorTableBlock == null)
        {
            throw new PsdFormatException2(StringTable.GetString(1522712736));
        }
    }
}
