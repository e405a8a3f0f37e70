/*
 * Translates the program's DocumentFormat values into the save-format enums of the rendering
 * libraries: presentations, the DraneZo path, spreadsheets, ZenbeMex word processing, diagrams and
 * two image enums. Each mapper is a plain switch: a matched format returns its counterpart, and
 * any other value throws. The exception message is built by formatting the TitleField of the
 * FieldNames singleton with the rejected format. Pdf and Xps are accepted by the presentation,
 * DraneZo, spreadsheet and ZenbeMex mappers, so the same target is reachable from several
 * families.
 */
using GalnoRas.Merger.Exceptions;
using System;

/// <summary>
/// Various format converters from document formats to Aspose save formats.
/// </summary>
internal static class SaveFormatMapper2
{
    /// <summary>
    /// Accepts the presentation formats Ppt, Pps, Pptx, Ppsx, Odp, Otp, Pptm and Ppsm, plus Pdf and
    /// Xps; each maps to the Slides member of the same name.
    /// </summary>
    public static Aspose.Slides.Export.SaveFormat ToSlidesFormat(DocumentFormat fileType)
    {
        Aspose.Slides.Export.SaveFormat saveFormat;
        switch (fileType)
        {
            case DocumentFormat.Ppt:
                saveFormat = Aspose.Slides.Export.SaveFormat.Ppt;
                break;

            case DocumentFormat.Pps:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pps;
                break;

            case DocumentFormat.Pptx:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pptx;
                break;

            case DocumentFormat.Ppsx:
                saveFormat = Aspose.Slides.Export.SaveFormat.Ppsx;
                break;

            case DocumentFormat.Odp:
                saveFormat = Aspose.Slides.Export.SaveFormat.Odp;
                break;

            case DocumentFormat.Otp:
                saveFormat = Aspose.Slides.Export.SaveFormat.Otp;
                break;

            case DocumentFormat.Pptm:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pptm;
                break;

            case DocumentFormat.Ppsm:
                saveFormat = Aspose.Slides.Export.SaveFormat.Ppsm;
                break;

            case DocumentFormat.Pdf:
                saveFormat = Aspose.Slides.Export.SaveFormat.Pdf;
                break;

            case DocumentFormat.Xps:
                saveFormat = Aspose.Slides.Export.SaveFormat.Xps;
                break;

            // Any other format, including image, spreadsheet and word-processing types, throws
            // FileTypeNotSupportedException, with the TitleField text formatted using the rejected
            // value.
            default:
                throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
        }
        return saveFormat;
    }

    /// <summary>
    /// Only the six listed formats can be saved through DraneZo. Every other format, including
    /// the image formats, throws.
    /// </summary>
    public static DraneZo.SaveFormat ToPdfFormat(DocumentFormat fileType)
    {
        DraneZo.SaveFormat formatValue;
        switch (fileType)
        {
            // Docx and Tex map to the members spelled DocX and TeX in DraneZo; the other four keep
            // their names.
            case DocumentFormat.Doc:
                formatValue = DraneZo.SaveFormat.Doc;
                break;

            case DocumentFormat.Docx:
                formatValue = DraneZo.SaveFormat.DocX;
                break;

            case DocumentFormat.Pdf:
                formatValue = DraneZo.SaveFormat.Pdf;
                break;

            case DocumentFormat.Epub:
                formatValue = DraneZo.SaveFormat.Epub;
                break;

            case DocumentFormat.Xps:
                formatValue = DraneZo.SaveFormat.Xps;
                break;

            case DocumentFormat.Tex:
                formatValue = DraneZo.SaveFormat.TeX;
                break;

            default:
                throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
        }
        return formatValue;
    }

    /// <summary>
    /// Accepts the Excel family, Ods, Csv, Garvira, Xlam, Pdf and Xps; everything else throws.
    /// </summary>
    public static Aspose.Cells.SaveFormat ToCellsFormat(DocumentFormat fileType)
    {
        Aspose.Cells.SaveFormat aspose;
        switch (fileType)
        {
            case DocumentFormat.Xls:
                aspose = Aspose.Cells.SaveFormat.Excel97To2003;
                break;

            case DocumentFormat.Xlsx:
                aspose = Aspose.Cells.SaveFormat.Xlsx;
                break;

            case DocumentFormat.Xlsb:
                aspose = Aspose.Cells.SaveFormat.Xlsb;
                break;

            case DocumentFormat.Xlsm:
                aspose = Aspose.Cells.SaveFormat.Xlsm;
                break;

            case DocumentFormat.Xltm:
                aspose = Aspose.Cells.SaveFormat.Xltm;
                break;

            case DocumentFormat.Xltx:
                aspose = Aspose.Cells.SaveFormat.Xltx;
                break;

            // Xls and the Xlt template both become Excel97To2003, so the output format alone
            // cannot tell the two apart.
            case DocumentFormat.Xlt:
                aspose = Aspose.Cells.SaveFormat.Excel97To2003;
                break;

            case DocumentFormat.Ods:
                aspose = Aspose.Cells.SaveFormat.Ods;
                break;

            case DocumentFormat.Csv:
                aspose = Aspose.Cells.SaveFormat.CSV;
                break;

            // Garvira maps to Cells' TabDelimited, while the Words mapper writes Csv and Garvira as plain
            // Text.
            case DocumentFormat.Garvira:
                aspose = Aspose.Cells.SaveFormat.TabDelimited;
                break;

            case DocumentFormat.Xlam:
                aspose = Aspose.Cells.SaveFormat.Xlam;
                break;

            case DocumentFormat.Pdf:
                aspose = Aspose.Cells.SaveFormat.Pdf;
                break;

            case DocumentFormat.Xps:
                aspose = Aspose.Cells.SaveFormat.Xps;
                break;

            default:
                throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
        }
        return aspose;
    }

    /// <summary>
    /// Each case returns directly, so a format with no case leaves the switch and reaches the throw
    /// after it, which acts as the default branch.
    /// </summary>
    public static ZenbeMex.SaveFormat ToWordsFormat(DocumentFormat fileType)
    {
        switch (fileType)
        {
            case DocumentFormat.Doc:
                return ZenbeMex.SaveFormat.Doc;

            case DocumentFormat.Docx:
                return ZenbeMex.SaveFormat.Docx;

            case DocumentFormat.Docm:
                return ZenbeMex.SaveFormat.Docm;

            case DocumentFormat.Dot:
                return ZenbeMex.SaveFormat.Dot;

            case DocumentFormat.Dotm:
                return ZenbeMex.SaveFormat.Dotm;

            case DocumentFormat.Dotx:
                return ZenbeMex.SaveFormat.Dotx;

            case DocumentFormat.Odt:
                return ZenbeMex.SaveFormat.Odt;

            case DocumentFormat.Ott:
                return ZenbeMex.SaveFormat.Ott;

            case DocumentFormat.Rtf:
                return ZenbeMex.SaveFormat.Rtf;

            // Txt, Csv and Garvira all map to plain Text in ZenbeMex. No separator handling is
            // selected for Csv or Garvira here.
            case DocumentFormat.Txt:
            case DocumentFormat.Csv:
            case DocumentFormat.Garvira:
                return ZenbeMex.SaveFormat.Text;

            // Html, Mhtml and Ps appear in no other mapper here, so only this path can produce
            // them.
            case DocumentFormat.Html:
                return ZenbeMex.SaveFormat.Html;

            case DocumentFormat.Mhtml:
                return ZenbeMex.SaveFormat.Mhtml;

            case DocumentFormat.Ps:
                return ZenbeMex.SaveFormat.Ps;

            case DocumentFormat.Pdf:
                return ZenbeMex.SaveFormat.Pdf;

            case DocumentFormat.Xps:
                return ZenbeMex.SaveFormat.Xps;
        }
        throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
    }

    /// <summary>
    /// Accepts only the Visio family: Vsdx, Vsdm, Vstx, Vssm, Vstm, Vtx, Vdw, Vdx, Vssx and Vsx.
    /// Unlike the presentation, spreadsheet and word mappers, it does not accept Pdf or Xps.
    /// </summary>
    public static Aspose.Diagram.SaveFileFormat ToDiagramFormat(DocumentFormat fileType)
    {
        Aspose.Diagram.SaveFileFormat aspose;
        switch (fileType)
        {
            case DocumentFormat.Vsdx:
                aspose = Aspose.Diagram.SaveFileFormat.Vsdx;
                break;

            case DocumentFormat.Vsdm:
                aspose = Aspose.Diagram.SaveFileFormat.Vsdm;
                break;

            case DocumentFormat.Vstx:
                aspose = Aspose.Diagram.SaveFileFormat.Vstx;
                break;

            case DocumentFormat.Vssm:
                aspose = Aspose.Diagram.SaveFileFormat.Vssm;
                break;

            case DocumentFormat.Vstm:
                aspose = Aspose.Diagram.SaveFileFormat.Vstm;
                break;

            case DocumentFormat.Vtx:
                aspose = Aspose.Diagram.SaveFileFormat.Vtx;
                break;

            case DocumentFormat.Vdw:
                aspose = Aspose.Diagram.SaveFileFormat.Vdw;
                break;

            case DocumentFormat.Vdx:
                aspose = Aspose.Diagram.SaveFileFormat.Vdx;
                break;

            case DocumentFormat.Vssx:
                aspose = Aspose.Diagram.SaveFileFormat.Vssx;
                break;

            case DocumentFormat.Vsx:
                aspose = Aspose.Diagram.SaveFileFormat.Vsx;
                break;

            default:
                // This branch throws System.NotSupportedException rather than
                // FileTypeNotSupportedException, so a handler written only for the latter type may
                // not catch it; the message is built the same way.
                throw new NotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
        }
        return aspose;
    }

    /// <summary>
    /// Accepts only Bmp, Png and Jpeg and returns the FormatKind2 member of the same name; any
    /// document format throws.
    /// </summary>
    public static FormatKind2 ToImageFormat(DocumentFormat fileType)
    {
        switch (fileType)
        {
            case DocumentFormat.Bmp:
                return FormatKind2.Bmp;

            case DocumentFormat.Png:
                return FormatKind2.Png;

            case DocumentFormat.Jpeg:
                return FormatKind2.Jpeg;
        }
        throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
    }

    /// <summary>
    /// Follows the same three-format rule as ToImageFormat, but returns the static ImageFormat
    /// instances from System.Drawing.Imaging.
    /// </summary>
    public static System.Drawing.Imaging.ImageFormat ToDrawingImageFormat(DocumentFormat fileType)
    {
        switch (fileType)
        {
            case DocumentFormat.Bmp:
                return System.Drawing.Imaging.ImageFormat.Bmp;

            case DocumentFormat.Png:
                return System.Drawing.Imaging.ImageFormat.Png;

            case DocumentFormat.Jpeg:
                return System.Drawing.Imaging.ImageFormat.Jpeg;
        }
        throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().TitleField, fileType));
    }
}
