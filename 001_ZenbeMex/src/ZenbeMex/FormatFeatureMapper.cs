/*
 * Maps each SaveFormat or LoadFormat value to a coarser FormatFeature category, so that one
 * category stands for a family of formats such as Word processing, fixed-page XPS and XAML,
 * printer output or images. Both methods are plain switches with no shared state. Unknown, and
 * Auto on the load side, map to FormatFeature.None. Any value without a case throws
 * ArgumentOutOfRangeException, so a new enum member must get a case here before it can be mapped.
 */
using System;

namespace ZenbeMex;

/// <summary>Maps save and load formats to their format feature categories.</summary>
internal static class FormatFeatureMapper
{
    internal static FormatFeature FromSaveFormat(SaveFormat saveFormat)
    {
        switch (saveFormat)
        {
            case SaveFormat.Doc:
            case SaveFormat.Dot:
            case SaveFormat.Docx:
            case SaveFormat.Docm:
            case SaveFormat.Dotx:
            case SaveFormat.Dotm:
            case SaveFormat.FlatOpc:
            case SaveFormat.FlatOpcMacroEnabled:
            case SaveFormat.FlatOpcTemplate:
            case SaveFormat.FlatOpcTemplateMacroEnabled:
            // Rtf and WordML count as Word saves rather than forming categories of their own.
            case SaveFormat.Rtf:
            case SaveFormat.WordML:
                return FormatFeature.WordSave;
            case SaveFormat.Pdf:
                return FormatFeature.PdfSave;
            case SaveFormat.Xps:
            // Both XAML variants, fixed and flow, share XpsSave with Xps and OpenXps.
            case SaveFormat.XamlFixed:
            case SaveFormat.OpenXps:
            case SaveFormat.XamlFlow:
            case SaveFormat.XamlFlowPack:
                return FormatFeature.XpsSave;
            case SaveFormat.Svg:
                return FormatFeature.SvgSave;
            // HtmlFixed is grouped with flow Html and Mhtml even though it produces fixed-layout
            // output.
            case SaveFormat.HtmlFixed:
            case SaveFormat.Html:
            case SaveFormat.Mhtml:
                return FormatFeature.HtmlSave;
            case SaveFormat.Ps:
            case SaveFormat.Pcl:
            // Eps is treated as printer output together with Ps and Pcl, not as an image.
            case SaveFormat.Eps:
                return FormatFeature.PrinterSave;
            case SaveFormat.Epub:
            case SaveFormat.Azw3:
            case SaveFormat.Mobi:
                return FormatFeature.EbookSave;
            case SaveFormat.Odt:
            case SaveFormat.Ott:
                return FormatFeature.OdtSave;
            case SaveFormat.Text:
                return FormatFeature.TextSave;
            case SaveFormat.Markdown:
                return FormatFeature.MarkdownSave;
            case SaveFormat.Tiff:
            case SaveFormat.Png:
            case SaveFormat.Bmp:
            // Emf, a vector metafile, is grouped with the raster image formats.
            case SaveFormat.Emf:
            case SaveFormat.Jpeg:
            case SaveFormat.Gif:
            case SaveFormat.WebP:
                return FormatFeature.ImageSave;
            case SaveFormat.Xlsx:
                return FormatFeature.XlsxSave;
            case SaveFormat.Docling:
                return FormatFeature.DoclingSave;
            // Unknown yields None instead of throwing.
            case SaveFormat.Unknown:
                return FormatFeature.None;
            default:
                // Reached by any value without a case above, including an integer cast to
                // SaveFormat that is outside the enum.
                throw new ArgumentOutOfRangeException(EncryptedStrings.Decrypt(-745688564));
        }
    }

    internal static FormatFeature FromLoadFormat(LoadFormat loadFormat)
    {
        switch (loadFormat)
        {
            // MsWorks, Hwp, WordPerfect and pre-Word 6.0 Doc files all count as Word loads.
            case LoadFormat.MsWorks:
            case LoadFormat.Doc:
            case LoadFormat.Dot:
            case LoadFormat.DocPreWord60:
            case LoadFormat.Docx:
            case LoadFormat.Docm:
            case LoadFormat.Dotx:
            case LoadFormat.Dotm:
            case LoadFormat.FlatOpc:
            case LoadFormat.FlatOpcMacroEnabled:
            case LoadFormat.FlatOpcTemplate:
            case LoadFormat.FlatOpcTemplateMacroEnabled:
            case LoadFormat.Rtf:
            case LoadFormat.WordML:
            case LoadFormat.Hwp:
            case LoadFormat.WordPerfect:
                return FormatFeature.WordLoad;
            case LoadFormat.Html:
            case LoadFormat.Mhtml:
                return FormatFeature.HtmlLoad;
            case LoadFormat.Mobi:
            case LoadFormat.Azw3:
            case LoadFormat.Epub:
                return FormatFeature.EbookLoad;
            case LoadFormat.Chm:
                return FormatFeature.ChmLoad;
            case LoadFormat.Odt:
            case LoadFormat.Ott:
                return FormatFeature.OdtLoad;
            case LoadFormat.Text:
                return FormatFeature.TextLoad;
            case LoadFormat.Markdown:
                return FormatFeature.MarkdownLoad;
            // Pdf loading has its own category, separate from the Word loads.
            case LoadFormat.Pdf:
                return FormatFeature.PdfLoad;
            case LoadFormat.Xml:
                return FormatFeature.XmlLoad;
            // Auto names no concrete format, so it maps to None just like Unknown.
            case LoadFormat.Auto:
            case LoadFormat.Unknown:
                return FormatFeature.None;
            default:
                // Thrown for any LoadFormat value that has no case above, such as an out-of-range
                // cast integer.
                throw new ArgumentOutOfRangeException(EncryptedStrings.Decrypt(-745688073));
        }
    }
}
