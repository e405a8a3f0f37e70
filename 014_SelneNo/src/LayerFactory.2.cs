/*
 * Chooses the PSD image class for a set of header records. It walks the records in order and, as
 * soon as one has a recognised type, returns a new image built from the header and the whole
 * record array. The first match wins, so record order decides the result when several kinds are
 * present.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class LayerFactory
{
    public LayerFactory()
    {
    }

    public static PsdImageBase Create(PsdHeader header, IColorPalette palette, ImageHeaderBase[] records)
    {
        foreach (ImageHeaderBase record in records)
        {
            if (record is PackedRecord)
            {
                return new BrightnessContrastFilter(header, records);
            }

            // A ColorPalette4 record decides the result only in RGB or CMYK color mode. In any
            // other mode, the same record goes on through the remaining checks and the loop then
            // moves to the next record.
            if (record is ColorPalette4)
            {
                switch (header.GetColorMode())
                {
                    case ColorModes.Rgb:
                        return new ColorChannelSet(header, records);
                    case ColorModes.Cmyk:
                        return new CmykColorConverter(header, records);
                }
            }

            if (record is MatrixRecord)
            {
                return new TemperatureTintFilter(header, records);
            }

            if (record is ImageOptionsBase3)
            {
                return new ColorizeFilter(header, records);
            }

            if (record is ColorProfileBlock2)
            {
                return new HslAdjustedImage(header, records);
            }

            if (record is ColorBalanceBlock)
            {
                return new ColorBalanceRasterImage(header, records);
            }

            if (record is ColorPaletteRecord)
            {
                return new ChannelCurveProcessor(header, records);
            }

            if (record is ChunkedPayloadBlock)
            {
                return new PsdPaletteImage(header, records);
            }

            if (record is DataBlock)
            {
                return new InvertedImageDecoder(header, records);
            }

            if (record is RenderSettings2)
            {
                return new Argb32Image(header, records);
            }
        }

        // Null comes back when no record matched, including for an empty array.
        return null;
    }
}
