using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using DraneZo;
using GalnoRas.Metadata.Exceptions;

/// <summary>
/// Metadata Provider of PDF file format
/// </summary>
[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
internal sealed class PdfMetadataHandler : LazyLoader<Document>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object Marker;

    /// <summary>
    /// Saves the document
    /// </summary>
    public void Save9() => GetValue().Save();

    /// <summary>
    /// Saves the document to the specified stream
    /// </summary>
    /// <param name="stream">
    /// A <see cref="Stream"/> object where the document will be saved
    /// </param>
    public void SaveTo(Stream stream) => GetValue().Save(stream);

    /// <summary>
    /// Sets the document's XMP metadata from the stream's contents.
    /// </summary>
    public void SaveXmp(Stream stream) => GetValue().SetXmpMetadata(stream);

    /// <summary>
    /// Loads EPUB XHTML file
    /// </summary>
    /// <param name="stream">Epub XHTML file to be loaded</param>
    /// <returns>Loaded document with zero margins</returns>
    public static Document Load(Stream stream)
    {
        //rewind the stream
        stream.Seek(0, SeekOrigin.Begin);
        // The stream must support seeking because it is rewound first. EPUB content is laid out
        // with all four margins set to zero.
        var document = new Document(stream, new EpubLoadOptions { Margin = new MarginInfo(0, 0, 0, 0) });
        Track(document);
        return document;
    }

    protected override Document CreateValue()
    {
        try
        {
            Document document;
            // The password from the load options is used only when the source is detected as
            // protected.
            if (IsPasswordProtected())
            {
                document = new Document(GetStream(), GetLoadOptions().Password);
            }
            else
            {
                document = new Document(GetStream());
            }

            Track(document);
            return document;
        }
        catch (InvalidPasswordException)
        {
            // A wrong password surfaces as DocumentProtectedException, which is logged before it
            // is thrown.
            var dpe = new DocumentProtectedException();
            GalnoRas.Metadata.Logging.Logging.LogError("Error: ", dpe);
            throw dpe;
        }
    }

    /// <summary>
    /// The loaded document is disposed when the lazily held value is released.
    /// </summary>
    protected override void OnValueReleased(Document a) => a.Dispose();

    private static void Track(Document document, bool flag = true, string key = default(string))
    {
        object[] args = new object[]
        {
            document,
            flag,
            ByteHelper.XorEncodeSingle(key, 417)
        };
        Marker.Equals(args);
    }
}
