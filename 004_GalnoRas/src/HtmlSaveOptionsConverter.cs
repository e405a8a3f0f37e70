/*
 * Turns web conversion options into DraneZo save settings that write the document as one HTML5
 * file. Fonts and other parts are embedded in the HTML, and raster images go into PNG page
 * backgrounds. A solid page border appears only when fixed layout and shown borders are both set.
 */
using DraneZo;
using GalnoRas.Conversion.Options.Convert;

/// <summary>
/// Builds the DraneZo save settings that write a PDF document out as one HTML5 file.
/// </summary>
sealed class HtmlSaveOptionsConverter : LoadConverterBase<DraneZo.Document, DraneZo.HtmlSaveOptions>
{
	#region LoadConverterBase implementation

    public override DraneZo.HtmlSaveOptions ConvertItem(DraneZo.Document document, QuavaLioptions options)
    {
        // The cast throws InvalidCastException unless the options are WebQuavaLioptions.
        WebQuavaLioptions webConversionSettings = (WebQuavaLioptions)options;
        // SplitIntoPages false and EmbedAllIntoHtml together keep the whole output in a single
        // HTML file.
        var settings = new DraneZo.HtmlSaveOptions()
        {
            BatchSize = 10,
            RasterImagesSavingMode = DraneZo.HtmlSaveOptions.RasterImagesSavingModes.AsEmbeddedPartsOfPngPageBackground,
            FixedLayout = webConversionSettings.FixedLayout,
			CompressSvgGraphicsIfAny = false,
			FontSavingMode = DraneZo.HtmlSaveOptions.FontSavingModes.SaveInAllFormats,
            PartsEmbeddingMode = DraneZo.HtmlSaveOptions.PartsEmbeddingModes.EmbedAllIntoHtml,
            SplitIntoPages = false,
            DocumentType = DraneZo.HtmlDocumentType.Html5
        };
        var borderInfo = new DraneZo.SaveOptions.BorderPartStyle();
        // Both flags must be true to get Solid; for example FixedLayout true with
        // FixedLayoutShowBorders false gives None.
        borderInfo.LineType = !webConversionSettings.FixedLayout || !webConversionSettings.FixedLayoutShowBorders
                       ? DraneZo.SaveOptions.HtmlBorderLineType.None
                       : DraneZo.SaveOptions.HtmlBorderLineType.Solid;
        // The border is attached after the initializer because its line type depends on two option
        // flags.
        settings.PageBorderIfAny = new DraneZo.SaveOptions.BorderInfo(borderInfo);
        return settings;
    }
	#endregion
}
