/// <summary>
/// Writes the closing part of a PDF file. This is the trailer keyword, then a dictionary with /Size
/// taken from the object table, references to the info and root objects, an optional /Encrypt
/// reference and an /ID array that repeats the same hex id twice. Last come startxref and the given
/// cross-reference offset.
/// </summary>
internal sealed class PdfTrailer
{
    private readonly DocumentInfoWriter info;

    private readonly RootCatalogRef root;

    private readonly EncryptionRef encryption;

    private readonly byte[] documentId;

    private readonly ColorTable objectTable;

    public PdfTrailer(DocumentInfoWriter info, RootCatalogRef root, EncryptionRef encryption, byte[] documentId, ColorTable objectTable)
    {
        this.info = info;
        this.root = root;
        this.encryption = encryption;
        this.documentId = documentId;
        this.objectTable = objectTable;
    }

    public void WriteDictionary(PdfWriter writer)
    {
        writer.WriteValue("/Size", objectTable.Ranges().GetSize());
        writer.WriteLine("/Info", info.ReferenceString());
        writer.WriteLine("/Root", root.ReferenceString());
        // /Encrypt is written only when an encryption reference was supplied, while /Info and
        // /Root are always written.
        if (encryption != null)
        {
            writer.WriteLine("/Encrypt", encryption.ReferenceString());
        }
        writer.WriteLine("/ID", string.Format("[<{0}><{0}>]", TextUtilities.ToHexString(documentId)));
    }

    public static void WriteStartXref(PdfWriter writer, int offset)
    {
        writer.WriteLine("startxref");
        writer.WriteLine(NumberFormatter.Format(offset));
    }

    public void WriteTrailer(PdfWriter writer, int offset)
    {
        writer.WriteLine("trailer");
        writer.BeginDictionary();
        this.WriteDictionary(writer);
        writer.EndDictionary();
        writer.NewLine();
        WriteStartXref(writer, offset);
    }

}
