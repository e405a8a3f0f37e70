/*
 * Maps each supported document format to the extractor that pulls embedded objects out of that
 * format. The constructor fills the map through OnReset. GetHandler looks up a format and throws
 * FileTypeNotSupportedException for any format that has no entry.
 */
using System.Collections.Generic;
using GalnoRas.Merger.Exceptions;

internal sealed class DocumentTypeMap : ResetBase
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the dictionary already exists
    /// when the constructor calls OnReset.
    /// </summary>
    private readonly IDictionary<DocumentFormat, ExtractorBase> extractors = new Dictionary<DocumentFormat, ExtractorBase>();

    public DocumentTypeMap()
    {
        OnReset();
    }

    /// <summary>
    /// Dictionary.Add throws an ArgumentException for a format that is already present, so this
    /// method needs an empty map. Each format appears only once in this method.
    /// </summary>
    protected override void OnReset()
    {
        extractors.Add(DocumentFormat.Cod, CreateEmbeddedFileExtractor());
        extractors.Add(DocumentFormat.Lst, CreateEmbeddedFileExtractor());
        extractors.Add(DocumentFormat.Ndcx, CreateEmbeddedFileExtractor());
        extractors.Add(DocumentFormat.Nxl, CreateEmbeddedFileExtractor());

        extractors.Add(DocumentFormat.Doc, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Docm, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Docx, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Dot, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Dotm, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Dotx, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Rtf, CreateWordsExtractor());
        // Entries are grouped by extractor type, not by file family: Txt, Csv and One use
        // ObjectsExtractor even though they sit among word-processing, spreadsheet and note
        // formats.
        extractors.Add(DocumentFormat.Txt, CreateObjectsExtractor());
        extractors.Add(DocumentFormat.Odt, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Ott, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Html, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Mht, CreateWordsExtractor());
        extractors.Add(DocumentFormat.Xls, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xlsx, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xlsm, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xlsb, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xltm, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xltx, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xlt, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Csv, CreateObjectsExtractor());
        extractors.Add(DocumentFormat.Ods, CreateOleObjectExtractor());
        extractors.Add(DocumentFormat.Xlam, CreateOleObjectExtractor());
        // Ppt through Ppsm, including Odp and Otp, use OleDataExtractor, which is a different
        // class from the OleObjectExtractor used for the formats above.
        extractors.Add(DocumentFormat.Ppt, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Pptx, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Pps, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Ppsx, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Odp, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Otp, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Pptm, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Ppsm, CreateOleDataExtractor());
        extractors.Add(DocumentFormat.Vsdx, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vsdm, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vssx, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vssm, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vtx, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vstm, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vdx, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vstx, CreateVisioExtractor());
        extractors.Add(DocumentFormat.Vsx, CreateVisioExtractor());
        extractors.Add(DocumentFormat.One, CreateObjectsExtractor());
    }

    /// <summary>
    /// ContainsKey is checked before indexing, so an unknown format gives a
    /// FileTypeNotSupportedException that names the format, not a KeyNotFoundException. The
    /// extractor returned is the instance stored in the map, so repeated calls for one format get
    /// the same object.
    /// </summary>
    public ExtractorBase GetHandler(DocumentFormat format)
    {
        if (!extractors.ContainsKey(format))
        {
            throw new FileTypeNotSupportedException(string.Format("Requested GetObjects operation for '{0}' document type is not supported", format));
        }

        return extractors[format];
    }

    /// <summary>
    /// Each factory method creates a new instance on every call, so every map entry holds its own
    /// extractor, even where several entries share a type.
    /// </summary>
    private ExtractorBase CreateWordsExtractor()
    {
        return new WordsObjectExtractor();
    }

    private ExtractorBase CreateOleDataExtractor()
    {
        return new OleDataExtractor();
    }

    private ExtractorBase CreateVisioExtractor()
    {
        return new VisioForeignDataReader();
    }

    private ExtractorBase CreateOleObjectExtractor()
    {
        return new OleObjectExtractor();
    }

    private ExtractorBase CreateEmbeddedFileExtractor()
    {
        return new EmbeddedFileExtractor();
    }

    private ExtractorBase CreateObjectsExtractor()
    {
        return new ObjectsExtractor();
    }
}
