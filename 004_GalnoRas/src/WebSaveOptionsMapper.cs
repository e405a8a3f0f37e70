/*
 * Maps web conversion options to document save options: fixed-layout HTML requests get fixed
 * options with embedded fonts, CSS, images and SVG, and all other cases get flow HTML or MHTML
 * options.
 */
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class WebSaveOptionsMapper : LoadConverterBase<ZenbeMex.Document, ZenbeMex.Saving.SaveOptions>
{
    public override ZenbeMex.Saving.SaveOptions ConvertItem(ZenbeMex.Document document, QuavaLioptions options)
    {
        // Throws InvalidCastException when the options are not WebQuavaLioptions.
        WebQuavaLioptions webOptions = (WebQuavaLioptions)options;

        // Mht and Mhtml select MHTML; Htm, Html and any other format fall back to plain HTML.
        ZenbeMex.SaveFormat saveFormat = (options.Format == WebFileType.Mht || options.Format == WebFileType.Mhtml) ? ZenbeMex.SaveFormat.Mhtml : ZenbeMex.SaveFormat.Html;

        if (webOptions.FixedLayout)
        {
            // Fixed layout is honoured only for Htm and Html, so a fixed-layout Mht request falls
            // through to the flow MHTML options below.
            if (webOptions.Format == WebFileType.Htm || webOptions.Format == WebFileType.Html)
            {
                return new ZenbeMex.Saving.HtmlFixedSaveOptions
                {
                    ExportEmbeddedFonts = true,
                    ExportEmbeddedCss = true,
                    ExportEmbeddedImages = true,
                    ExportEmbeddedSvg = true,
                    ShowPageBorder = webOptions.FixedLayoutShowBorders
                };
            }
        }

        // Images and fonts are inlined as Base64 with an embedded style sheet, and only font
        // resource export follows the user's option.
        return new ZenbeMex.Saving.HtmlSaveOptions(saveFormat)
        {
            ExportImagesAsBase64 = true,
            ExportFontsAsBase64 = true,
            ExportFontResources = webOptions.EmbedFontResources,
            CssStyleSheetType = ZenbeMex.Saving.CssStyleSheetType.Embedded,
            HtmlVersion = ZenbeMex.Saving.HtmlVersion.Html5,
            ExportPageSetup = true
        };
    }
}
