/*
 * Read-only metadata contract with twenty-three parameterless string getters for descriptive, file
 * and format fields, two name lookups keyed by paragraph and text properties, and three byte-array
 * getters. Dates and resolution are returned as strings, so any parsing is left to callers.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.Sources;

[TagAttribute]
internal interface IDocumentMetadata
{
    string GetTitle();

    string GetAuthor();

    string GetSubject();

    string GetKeywords();

    string GetComments();

    string GetCreator();

    string GetProducer();

    string GetCreationDate();

    string GetModificationDate();

    string GetCopyright();

    string GetFormat();

    string GetMimeType();

    string GetResolution();

    string GetColorSpace();

    string GetCompression();

    string GetVersion();

    string GetLayerName();

    string GetPath();

    string GetFileName();

    string GetDirectory();

    string GetExtension();

    string GetLocale();

    string GetCaption();

    string GetNameFor(ParagraphProperty p0);

    string GetLabelFor(TextProperty p0);

    byte[] GetHeaderBytes();

    byte[] GetPayloadBytes();

    byte[] GetChecksumBytes();
}
