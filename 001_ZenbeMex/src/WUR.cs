using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Loading;

/// <summary>
/// Factory for document loaders and related helper objects
/// </summary>
internal static class WUR
{
    /// <summary>
    /// Instantiate the loader for a regular file
    /// </summary>
    /// <param name="stream">Source stream</param>
    /// <param name="loadOptions">LoadOptions of the file</param>
    /// <param name="loadFormat">LoadFormat of the file</param>
    /// <param name="fileFormatInfo">FileFormatInfo of the file</param>
    /// <param name="document">Document that will be loaded.</param>
    internal static OUZ d(Stream stream, LoadOptions loadOptions, LoadFormat loadFormat, FileFormatInfo fileFormatInfo, Document document)
    {
        switch (loadFormat)
        {
            case LoadFormat.Doc:
            case LoadFormat.Dot:
            case LoadFormat.DocPreWord60:
                // Binary Word documents, templates and pre-Word 6 files share one loader, which
                // also receives fileFormatInfo.
                return new DUI(stream, loadOptions, fileFormatInfo, document);
            case LoadFormat.Html:
                return new ICg(stream, loadOptions, fileFormatInfo, document);
            case LoadFormat.Mhtml:
                // Loaders take different inputs: only some receive fileFormatInfo, and the Mobi,
                // Azw3, Epub, Xml and MsWorks loaders receive no load options at all.
                return new lCh(stream, loadOptions, document);
            case LoadFormat.Mobi:
                return new cCW(stream, document);
            case LoadFormat.Azw3:
                return new vCW(stream, document);
            case LoadFormat.Chm:
                return new YUG(stream, loadOptions, document);
            case LoadFormat.Epub:
                return new zUR(stream, document);
            case LoadFormat.Rtf:
                return new YCQ(stream, loadOptions, document);
            case LoadFormat.WordML:
                // WordML is the only format that gets its loader from a factory method rather than
                // a constructor here.
                return WCo.M(stream, loadOptions, document);
            case LoadFormat.Docx:
            case LoadFormat.Docm:
            case LoadFormat.Dotx:
            case LoadFormat.Dotm:
            case LoadFormat.FlatOpc:
            case LoadFormat.FlatOpcMacroEnabled:
            case LoadFormat.FlatOpcTemplate:
            case LoadFormat.FlatOpcTemplateMacroEnabled:
                // All Docx-family packages and their flat OPC forms, including template and
                // macro-enabled variants, share one loader.
                return new DUO(stream, loadOptions, fileFormatInfo, document);
            case LoadFormat.Odt:
            case LoadFormat.Ott:
                return new OCZ(stream, loadOptions, document);
            case LoadFormat.Text:
                return new EC0(stream, loadOptions, fileFormatInfo, document);
            case LoadFormat.Markdown:
                return new HCc(stream, loadOptions, fileFormatInfo, document);
            case LoadFormat.Hwp:
                return new xCy(stream, loadOptions, fileFormatInfo, document);
            case LoadFormat.WordPerfect:
                return new LCa(stream, loadOptions, document);
            case LoadFormat.Pdf:
                return new BCq(stream, loadOptions, document);
            case LoadFormat.Xml:
                return new VCS(stream, document);
            case LoadFormat.MsWorks:
                return new RCW(stream, document);
            default:
                // Any format without a case here, including values added to LoadFormat later,
                // throws UnsupportedFileFormatException with the format name appended to the
                // message.
                throw new UnsupportedFileFormatException(YFP.O(-746430965) + loadFormat.ToString());
        }
    }

    /// <summary>
    /// Instantiate the loader for a Html Data Insert
    /// </summary>
    /// <param name="html">String Data to insert</param>
    /// <param name="options">Option of Insert</param>
    /// <param name="builder">DocumentBuilder that will handle the insert</param>
    /// <param name="state">Additional insert data</param>
    internal static OUZ v(string html, HtmlInsertOptions options, DocumentBuilder builder, Kg<string> state)
    {
        // Every call builds a new loader for this insert; nothing is cached or shared between
        // inserts.
        return new KCg(html, options, builder, state);
    }
    /// <summary>
    /// Instantiate a new helper with the default settings.
    /// </summary>
    /// <returns>A new instance.</returns>
    internal static zCo c()
    {
        return new lCo();
    }

    /// <summary>
    /// Instantiate a new watermark helper.
    /// </summary>
    internal static bUZ t()
    {
        return new UUC();
    }

    /// <summary>
    /// Instantiate a new watermark helper.
    /// </summary>
    /// <returns>A new instance.</returns>
    internal static EUC n()
    {
        return new qUC();
    }

    /// <summary>
    /// Instantiate a new marker.
    /// </summary>
    internal static QUe B()
    {
        return new MC0();
    }
}
