/*
 * Builds TIFF settings for a PDF load: compression comes from the conversion options, colour depth
 * is set to the default, and blank pages are kept.
 */
using DraneZo.Devices;
using GalnoRas.Conversion.Options.Convert;

internal sealed class PdfToTiffSettingsConverter : LoadConverterBase<DraneZo.Document, TiffSettings>
{
    public override TiffSettings ConvertItem(DraneZo.Document pdfDocument, QuavaLioptions quavaLioptions)
    {
        var tiffSettings = new TiffSettings();

        TiffCompressionMapper.ApplyTiffCompression(tiffSettings, quavaLioptions);
        tiffSettings.Depth = DraneZo.Devices.ColorDepth.Default;
        tiffSettings.SkipBlankPages = false;

        return tiffSettings;
    }
}
