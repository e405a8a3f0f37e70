/*
 * Chooses the TIFF exporter for the given options, image and rectangle, throwing on null options.
 * A general TiffRasterContainer is used unless the options ask for the Baseline standard.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

/// <internal>
/// Represents the helper class for TIFF.
/// </internal>
internal static class TiffExporterFactory
{
    /// <summary>
    /// Creates the tiff saver.
    /// </summary>
    /// <param name="tiffSaveOptions">The tiff save options.</param>
    /// <param name="pImage">The p image.</param>
    /// <param name="rect">The rect.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">tiffSaveOptions</exception>
    public static TiffExportBase CreateTiffExporter(TiffOptions tiffSaveOptions, RasterImage pImage, Rectangle rect)
    {
        if (tiffSaveOptions == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522759194));
        }

        // This default stays when the standard is not Baseline, or when the resolved mode matches
        // none of the four cases below.
        TiffExportBase retVal = new TiffRasterContainer(pImage, tiffSaveOptions, rect);
        if (tiffSaveOptions.FileStandard == TiffFileStandards.Baseline)
        {
            // For Baseline, the resolved mode selects a dedicated writer: bilevel, grayscale,
            // palette or RGB, each built from the same image, options and rectangle.
            switch (TiffFormatResolver.ResolveTiffType(tiffSaveOptions))
            {
                case TiffStandardMode.Bilevel:
                    retVal = new TiffTagWriter3(pImage, tiffSaveOptions, rect);
                    break;
                case TiffStandardMode.Grayscale:
                    retVal = new TiffBitsPerSampleWriter(pImage, tiffSaveOptions, rect);
                    break;
                case TiffStandardMode.Palette:
                    retVal = new TiffColorTagBuilder(pImage, tiffSaveOptions, rect);
                    break;
                case TiffStandardMode.Rgb:
                    retVal = new TiffColorTagWriter(pImage, tiffSaveOptions, rect);
                    break;
            }
        }

        return retVal;
    }
}
