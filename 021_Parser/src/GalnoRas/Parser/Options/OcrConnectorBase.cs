using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Data;
namespace GalnoRas.Parser.Options;
/// <summary>
/// Provider of OCR recognition service.
/// </summary>
public abstract class OcrConnectorBase
{
    /// <summary>
    /// Gets value that specifies whether OCR Connector will be used for text recognition in Document.GetText().
    /// Default value is true.
    /// </summary>
    public virtual bool IsTextSupported
    {
        // An override can return false to take this connector out of text extraction for a given
        // subclass.
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Gets value that specifies whether OCR Connector will be used for text recognition in Document.GetText(int page).
    /// Default value is true.
    /// </summary>
    [Obsolete("OCR Connector doesn't support the page extraction.")]
    public virtual bool IsTextPageSupported
    {
        // This is obsolete. Page extraction no longer goes through the connector.
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Gets value that specifies whether OCR Connector will be used for text recognition in Document.GetTextAreas().
    /// Default value is true.
    /// </summary>
    public virtual bool IsTextAreasSupported
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Recognizes text from image.
    /// </summary>
    /// <param name="imageStream">Stream with image.
    /// Word processing and eBook files are rendered as PNG.
    /// Spreadsheet, Presentation, Cad, Storage files are rendered as JPG.
    /// Pdf, Markup and Note files are not rendered.</param>
    /// <param name="pageIndex">Page index in document starting with 0.
    /// Ignored when Page parameter is specified in options.</param>
    /// <param name="options">OCR options.</param>
    /// <returns>A string containing the recognized text.</returns>
    [Obsolete("OCR Connector doesn't support the page extraction. By default, pageIndex is ignored.")]
    public virtual string RecognizeText(Stream imageStream, int pageIndex, OcrOptions options)
    {
        // pageIndex is dropped. Only subclasses that override the two-argument overload get any
        // result.
        return RecognizeText(imageStream, options);
    }

    /// <summary>
    /// Recognizes text from image.
    /// </summary>
    /// <param name="imageStream">Stream with image.
    /// Word processing and eBook files are rendered as PNG.
    /// Spreadsheet, Presentation, Cad, Storage files are rendered as JPG.
    /// Pdf, Markup and Note files are not rendered.</param>
    /// <param name="options">OCR options.</param>
    /// <returns>String with recognized text.</returns>
    public virtual string RecognizeText(Stream imageStream, OcrOptions options)
    {
        // The base returns null, so a subclass that advertises text support must override this
        // method to produce text.
        return null;
    }

    /// <summary>
    /// Recognizes text areas from image.
    /// </summary>
    /// <param name="imageStream">Stream with image.
    /// Word processing and eBook files are rendered as PNG.
    /// Spreadsheet, Presentation, Cad, Storage files are rendered as JPG.
    /// Pdf, Markup and Note files are not rendered.</param>
    /// <param name="pageIndex">Page index in document starting with 0.
    /// Ignored when Page parameter is specified in options.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="options">OCR options.</param>
    /// <returns>A list of <see cref="T:GalnoRas.Parser.Data.PageTextArea" /> containing the recognized areas.</returns>
    [Obsolete("Use with Page parameter instead")]
    public virtual IList<PageTextArea> RecognizeTextAreas(Stream imageStream, int pageIndex, Size pageSize, OcrOptions options)
    {
        // pageIndex is dropped and the call is forwarded to the size-based overload, whose base
        // also returns null.
        return RecognizeTextAreas(imageStream, pageSize, options);
    }

    /// <summary>
    /// Recognizes text areas from image.
    /// </summary>
    /// <param name="imageStream">Stream with image.
    /// Word processing and eBook files are rendered as PNG.
    /// Spreadsheet, Presentation, Cad, Storage files are rendered as JPG.
    /// Pdf, Markup and Note files are not rendered.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="options">OCR options.</param>
    /// <returns>A list of <see cref="T:GalnoRas.Parser.Data.PageTextArea" /> containing the recognized areas.</returns>
    [Obsolete("Use with Page parameter instead")]
    public virtual IList<PageTextArea> RecognizeTextAreas(Stream imageStream, Size pageSize, OcrOptions options)
    {
        // The base returns null. This overload is also obsolete, so new connectors should override
        // the Page-based one.
        return null;
    }

    /// <summary>
    /// Recognizes text areas from image.
    /// </summary>
    /// <param name="imageStream">Stream with image.
    /// Word processing and eBook files are rendered as PNG.
    /// Spreadsheet, Presentation, Cad, Storage files are rendered as JPG.
    /// Pdf, Markup and Note files are not rendered.</param>
    /// <param name="page">Page.</param>
    /// <param name="options">OCR options.</param>
    /// <returns>Areas of recognized text.</returns>
    public virtual IList<PageTextArea> RecognizeTextAreas(Stream imageStream, Page page, OcrOptions options)
    {
        // The base returns null. A connector reporting IsTextAreasSupported as true needs to
        // override this to return areas.
        return null;
    }

    /// <summary>
    /// Recognizes text fragments from image.
    /// </summary>
    /// <param name="imageStream">Stream with image.
    /// Word processing and eBook files are rendered as PNG.
    /// Spreadsheet, Presentation, Cad, Storage files are rendered as JPG.
    /// Pdf, Markup and Note files are not rendered.</param>
    /// <param name="rectangles">Areas to recognize.</param>
    /// <param name="allowedSymbols">Allowed symbols.</param>
    /// <param name="page">Page.</param>
    /// <param name="options">OCR options.</param>
    /// <returns>List of recognized text fragments.</returns>
    public virtual IList<PageTextArea> RecognizeTextAreas(Stream imageStream, IEnumerable<Rectangle> rectangles, string allowedSymbols, Page page, OcrOptions options)
    {
        // The base returns null whatever rectangles or allowedSymbols are given. Restricting
        // recognition to those areas and symbols is left entirely to the override.
        return null;
    }
}
