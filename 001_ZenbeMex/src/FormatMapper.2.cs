/*
 * Maps save and load format values onto SectionOptionsId categories, so that many concrete formats
 * share one options section. For example, every word-processing format, whether binary, OOXML,
 * flat OPC, RTF or WordML, collapses to one id. Each mapper is a single stateless switch. Formats
 * with no category get None, and any value outside the listed cases throws
 * ArgumentOutOfRangeException.
 */
using System;

internal static class FormatMapper
{
    /// <summary>
    /// Groups formats by output family: fixed-page XPS and XAML formats share SaveXps, and fixed
    /// and flowing HTML share SaveHtml. PostScript, PCL and EPS share SavePrinterLanguage, and all
    /// raster and metafile image formats share SaveImage.
    /// </summary>
    internal static SectionOptionsId GetSaveFormatCode(ZenbeMex.SaveFormat format)
    {
        switch (format)
        {
            case ZenbeMex.SaveFormat.Doc:
            case ZenbeMex.SaveFormat.Dot:
            case ZenbeMex.SaveFormat.Docx:
            case ZenbeMex.SaveFormat.Docm:
            case ZenbeMex.SaveFormat.Dotx:
            case ZenbeMex.SaveFormat.Dotm:
            case ZenbeMex.SaveFormat.FlatOpc:
            case ZenbeMex.SaveFormat.FlatOpcMacroEnabled:
            case ZenbeMex.SaveFormat.FlatOpcTemplate:
            case ZenbeMex.SaveFormat.FlatOpcTemplateMacroEnabled:
            case ZenbeMex.SaveFormat.Rtf:
            case ZenbeMex.SaveFormat.WordML:
                return SectionOptionsId.SaveWordProcessing;
            case ZenbeMex.SaveFormat.Pdf:
                return SectionOptionsId.SavePdf;
            case ZenbeMex.SaveFormat.Xps:
            case ZenbeMex.SaveFormat.XamlFixed:
            case ZenbeMex.SaveFormat.OpenXps:
            case ZenbeMex.SaveFormat.XamlFlow:
            case ZenbeMex.SaveFormat.XamlFlowPack:
                return SectionOptionsId.SaveXps;
            case ZenbeMex.SaveFormat.Svg:
                return SectionOptionsId.SaveSvg;
            case ZenbeMex.SaveFormat.HtmlFixed:
            case ZenbeMex.SaveFormat.Html:
            case ZenbeMex.SaveFormat.Mhtml:
                return SectionOptionsId.SaveHtml;
            case ZenbeMex.SaveFormat.Ps:
            case ZenbeMex.SaveFormat.Pcl:
            case ZenbeMex.SaveFormat.Eps:
                return SectionOptionsId.SavePrinterLanguage;
            case ZenbeMex.SaveFormat.Epub:
            case ZenbeMex.SaveFormat.Azw3:
            case ZenbeMex.SaveFormat.Mobi:
                return SectionOptionsId.SaveEbook;
            case ZenbeMex.SaveFormat.Odt:
            case ZenbeMex.SaveFormat.Ott:
                return SectionOptionsId.SaveOdt;
            case ZenbeMex.SaveFormat.Text:
                return SectionOptionsId.SaveText;
            case ZenbeMex.SaveFormat.Markdown:
                return SectionOptionsId.SaveMarkdown;
            case ZenbeMex.SaveFormat.Tiff:
            case ZenbeMex.SaveFormat.Png:
            case ZenbeMex.SaveFormat.Bmp:
            case ZenbeMex.SaveFormat.Emf:
            case ZenbeMex.SaveFormat.Jpeg:
            case ZenbeMex.SaveFormat.Gif:
            case ZenbeMex.SaveFormat.WebP:
                return SectionOptionsId.SaveImage;
            case ZenbeMex.SaveFormat.Xlsx:
                return SectionOptionsId.SaveXlsx;
            case ZenbeMex.SaveFormat.Docling:
                return SectionOptionsId.SaveDocling;
            // Unknown is an accepted input that maps to None instead of throwing, so it stays
            // distinct from an unlisted value.
            case ZenbeMex.SaveFormat.Unknown:
                return SectionOptionsId.None;
            // Reached for any enum value not listed above, including integers cast to SaveFormat.
            // A new SaveFormat member needs a case here or saving with it throws.
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076968366));
        }
    }

    /// <summary>
    /// Unlike the save side, this also folds MsWorks, pre-Word 6 documents, Hwp and WordPerfect
    /// into LoadWordProcessing. It has its own categories for Chm, Pdf and Xml, and has no image,
    /// XPS or printer category.
    /// </summary>
    internal static SectionOptionsId GetLoadFormatCode(ZenbeMex.LoadFormat format)
    {
        switch (format)
        {
            case ZenbeMex.LoadFormat.MsWorks:
            case ZenbeMex.LoadFormat.Doc:
            case ZenbeMex.LoadFormat.Dot:
            case ZenbeMex.LoadFormat.DocPreWord60:
            case ZenbeMex.LoadFormat.Docx:
            case ZenbeMex.LoadFormat.Docm:
            case ZenbeMex.LoadFormat.Dotx:
            case ZenbeMex.LoadFormat.Dotm:
            case ZenbeMex.LoadFormat.FlatOpc:
            case ZenbeMex.LoadFormat.FlatOpcMacroEnabled:
            case ZenbeMex.LoadFormat.FlatOpcTemplate:
            case ZenbeMex.LoadFormat.FlatOpcTemplateMacroEnabled:
            case ZenbeMex.LoadFormat.Rtf:
            case ZenbeMex.LoadFormat.WordML:
            case ZenbeMex.LoadFormat.Hwp:
            case ZenbeMex.LoadFormat.WordPerfect:
                return SectionOptionsId.LoadWordProcessing;
            case ZenbeMex.LoadFormat.Html:
            case ZenbeMex.LoadFormat.Mhtml:
                return SectionOptionsId.LoadHtml;
            case ZenbeMex.LoadFormat.Mobi:
            case ZenbeMex.LoadFormat.Azw3:
            case ZenbeMex.LoadFormat.Epub:
                return SectionOptionsId.LoadEbook;
            case ZenbeMex.LoadFormat.Chm:
                return SectionOptionsId.LoadChm;
            case ZenbeMex.LoadFormat.Odt:
            case ZenbeMex.LoadFormat.Ott:
                return SectionOptionsId.LoadOdt;
            case ZenbeMex.LoadFormat.Text:
                return SectionOptionsId.LoadText;
            case ZenbeMex.LoadFormat.Markdown:
                return SectionOptionsId.LoadMarkdown;
            case ZenbeMex.LoadFormat.Pdf:
                return SectionOptionsId.LoadPdf;
            case ZenbeMex.LoadFormat.Xml:
                return SectionOptionsId.LoadXml;
            // Auto and Unknown both map to None, so neither selects a load options section.
            case ZenbeMex.LoadFormat.Auto:
            case ZenbeMex.LoadFormat.Unknown:
                return SectionOptionsId.None;
            // Reached for any LoadFormat value without a case above, so a newly added member must
            // be listed here to avoid this exception.
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076968369));
        }
    }
}
