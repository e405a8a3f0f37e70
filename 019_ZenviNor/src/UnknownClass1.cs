/*
 * Chooses the CCITT decoder class that matches a TIFF image's compression, and declares a constant
 * parser entry for the text-indent property.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;

/// TIFF image handlers factory
internal static class DecoderFactory2
{
    public static RectangleCodec CreateDecoder(TiffRasterReader image, TiffStripReader2 stream, Rectangle source, IBitState settings)
    {
        // Decoders receive the tile width for tiled images and the full image width otherwise.
        int width = image.IsTiled() ? image.GetTileWidth() : image.GetImageWidth();

        switch (image.GetCompression())
        {
            case TiffCompressions.CcittRle:
                return new BlockProcessor2(width, stream, settings, image.GetDecoderInfo(), source);
            case TiffCompressions.CcittFax3:
                // The Group 3 options decide the variant. Uncompressed mode is rejected, the 2D
                // flag selects BlockEntityWriter, and otherwise EntityReader3 is used.
                var t4Options = image.GetDirectory().cfht();
                if (t4Options.HasFlag(Group3Options.Uncompressed))
                    throw new TiffImageException("Uncompressed CCITT T4 data is not supported");
                if (t4Options.HasFlag(Group3Options.Encoding2D))
                {
                    return new BlockEntityWriter(width, stream, settings, image.GetDecoderInfo(), source);
                }

                return new EntityReader3(width, stream, settings, image.GetDecoderInfo(), source);

            case TiffCompressions.CcittFax4:
                return new RowProcessor(width, stream, settings, image.GetDecoderInfo(), source);
        }

        // Any other compression value ends up here.
        string m = "Compression " + image.GetCompression() + " is not supported";
        throw new TiffImageException(m);
    }
}

internal sealed class TextIndentSetting : FallbackTokenParser
{
    public override string Keyword()
    {
        return "um.io";
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.TextIndent;
    }

    /// <summary>
    /// Reports a constant value; CreateDefault supplies StyleCatalog.Primitives2.fjrr as its
    /// default.
    /// </summary>
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }
}
