/*
 * Writes a structured document to a stream. The constructor writes an opening statement, and pages
 * are then opened and closed one at a time with BeginPage and EndPage. Finish writes the
 * processors, settings, display block, table header and trailer. State is shared through a
 * RenderContext3 built with this writer, so pages, the link table and the signature all reach the
 * same options and certificate sink. While the page-tree string list has exactly one entry,
 * BeginPage can also create a link table keyed by a hash of the metadata, and a signature that
 * Finish later applies to the stream.
 */
using System;
using System.IO;
using System.Drawing;

internal sealed class ArchiveWriter : IDisposable
{
    /// <summary>
    /// Set at the end of Finish. It makes repeated Finish calls do nothing and tells Dispose
    /// whether the owned stream still needs closing.
    /// </summary>
    private bool finished;
    private IndexTableWriter writer;
    /// <summary>
    /// True only for the path constructor, where this writer created the file. Passed-in streams,
    /// including the MemoryStream from the settings-only constructor, are left open for the caller.
    /// </summary>
    private bool ownsStream;
    /// <summary>
    /// Cache for GetDocumentHash; null until CreateLinkTable or WriteTrailer first asks for it.
    /// </summary>
    private byte[] documentHash;
    private SettingsWriter settingsWriter;
    private DisplaySettingsBlock displaySettings;
    /// <summary>
    /// Non-null only between BeginPage and EndPage, which keeps at most one page open at a time.
    /// </summary>
    private Page2 currentPage;
    private RenderContext3 context;
    private ProcessorRegistry processors;
    private LinkTable linkTable;
    private DocumentMetadata2 metadata = new DocumentMetadata2();
    /// <summary>
    /// Set by CreateSignature; when non-null, Finish signs the stream after the trailer is written.
    /// </summary>
    private Signature signature;

    public ArchiveWriter(string path, ImageExportSettings settings)
    {
        GeneralUtils.RequireNonEmpty(path, StringTable.GetString(1522556159));
        Stream stream = File.Create(path);
        // If Initialize throws, the newly created file is closed and deleted before rethrowing, so
        // a failed construction leaves no partial file behind.
        try
        {
            Initialize(stream, settings, true);
        }
        catch
        {
            stream.Dispose();
            File.Delete(path);
            throw;
        }
    }

    public ArchiveWriter(Stream stream, ImageExportSettings settings)
    {
        Initialize(stream, settings, false);
    }

    /// <summary>
    /// Writes into a MemoryStream that this writer does not own, so Finish leaves it open and its
    /// bytes stay reachable through GetStream.
    /// </summary>
    public ArchiveWriter(ImageExportSettings settings)
        : this(new MemoryStream(), settings)
    {
    }

    public void Finish()
    {
        if (finished)
        {
            return;
        }

        // The order is fixed. All objects are written first, then WriteTableHeader runs and
        // returns the offset that WriteTrailer records on the last line.
        processors.Process(writer);
        settingsWriter.Serialize(writer);
        displaySettings.WriteTo(writer);
        int tableOffset = writer.WriteTableHeader();
        WriteTrailer(tableOffset);
        writer.WriteStatement(StringTable.GetString(1522695892));
        // Signing runs over the whole stream after the final statement, using the signature data
        // and two values from the certificate sink. It needs the stream open, so it comes before
        // the close below.
        if (signature != null)
        {
            DicomSignatureWriter.Sign(GetStream(), signature.aiqj().ayyg(), context.GetOptions().GetSink().bqbf(), context.GetOptions().GetSink().bqbn());
        }

        if (ownsStream)
        {
            writer.Close();
        }

        finished = true;
    }

    public void BeginPage(float width, float height)
    {
        // Only one page may be open, so EndPage must run before the next BeginPage.
        if (currentPage != null)
        {
            throw new InvalidOperationException(StringTable.GetString(1522556140));
        }

        currentPage = new Page2(context, width, height);
        // Adds the new page's value to the page-tree string list before the two helpers run; both
        // return early unless that list then has exactly one entry.
        displaySettings.GetPrimaryOptions().AddString(currentPage.ayyh());
        CreateLinkTable();
        CreateSignature();
    }

    public void BeginPage(SizeF size)
    {
        BeginPage(size.Width, size.Height);
    }

    public void EndPage()
    {
        if (currentPage == null)
        {
            throw new InvalidOperationException(StringTable.GetString(1522556078));
        }

        // The page is finalized and written through tnv before the slot is cleared, so if either
        // call throws, the page stays current.
        currentPage.arxi();
        currentPage.tnv(writer);
        currentPage = null;
    }

    private void CreateLinkTable()
    {
        // A link table needs a clip source in the options and exactly one page-tree entry;
        // otherwise linkTable stays null. When built, it is written at once and keyed by the
        // document hash, which fixes the hash from the metadata as it is at this moment.
        if (!context.GetOptions().HasClipSource())
        {
            return;
        }

        if (displaySettings.GetPrimaryOptions().GetStringCount() != 1)
        {
            return;
        }

        linkTable = new LinkTable(context, GetDocumentHash());
        linkTable.tnv(writer);
    }

    private void CreateSignature()
    {
        // No signature is created unless the sink exists and its bqbf value is non-null, and only
        // with exactly one page-tree entry.
        Certificate certificate = context.GetOptions().GetSink();
        if (certificate == null || certificate.bqbf() == null)
        {
            return;
        }

        if (displaySettings.GetPrimaryOptions().GetStringCount() != 1)
        {
            return;
        }

        // The signature gets an empty rectangle on the current page and is attached to it. It is
        // filled with fixed strings and the certificate's simple name and email name, then
        // registered as a processor, so processors.Process in Finish sees it, and as the form
        // fields' fallback value.
        signature = new Signature(GetContext(), RectangleF.Empty, currentPage);
        currentPage.arxw(signature);
        signature.aiqj().dhst(new string('0', 32000));
        signature.aiqj().dhsd(StringTable.GetString(1522556036));
        signature.aiqj().dhsf(StringTable.GetString(1522556790));
        signature.aiqj().dhsh(StringTable.GetString(1522556780));
        signature.aiqj().dhsp(certificate.bqbf().GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false));
        signature.aiqj().dhsj(certificate.bqbf().GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.EmailName, false));
        signature.aiqj().dhsn(certificate.bqbh());
        signature.aiqj().dhsl(certificate.bqbj());
        signature.aiqj().dhsr(certificate.bqbl());
        GetAnnotationSet().AddProcessor(signature);
        GetFormFields().SetFallbackValue(signature);
    }

    private void Initialize(Stream stream, ImageExportSettings settings, bool ownsOutput)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522556764));
        }

        if (settings == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522556737));
        }

        // Settings are validated before anything is written. The context is created before the
        // settings and display blocks because both take it.
        settings.Validate();
        ownsStream = ownsOutput;
        context = new RenderContext3(this, settings);
        writer = new IndexTableWriter(stream);
        processors = new ProcessorRegistry();
        settingsWriter = new SettingsWriter(context);
        displaySettings = new DisplaySettingsBlock(context);
        // The header depends on the context flag. When set, a statement is followed by five fixed
        // bytes and an empty statement; otherwise a single different statement is written.
        if (context.IsFlagSet())
        {
            writer.WriteStatement(StringTable.GetString(1522556746));
            writer.WriteByte(37);
            writer.WriteByte(200);
            writer.WriteByte(201);
            writer.WriteByte(202);
            writer.WriteByte(203);
            writer.WriteStatement(string.Empty);
            return;
        }

        writer.WriteStatement(StringTable.GetString(1522556731));
    }

    private void WriteTrailer(int tableOffset)
    {
        writer.WriteStatement(StringTable.GetString(1522556712));
        writer.WriteBeginBlock();
        // The entry count is read from the writer at this point, after every other object has been
        // written.
        writer.WriteEntry(StringTable.GetString(1522556702), writer.GetEntryCount());
        writer.WriteEntry(StringTable.GetString(1522541231), settingsWriter.ayyh());
        writer.WriteEntry(StringTable.GetString(1522556674), displaySettings.ayyh());
        // Written only when a clip source is set, the same test CreateLinkTable uses before
        // building the table.
        if (context.GetOptions().HasClipSource())
        {
            writer.WriteEntry(StringTable.GetString(1522556918), linkTable.ayyh());
        }

        // The hash entry appears when the flag is set or a clip source exists; its bytes are
        // turned to text by BytesToHex and placed into a formatted string.
        if (context.IsFlagSet() || context.GetOptions().HasClipSource())
        {
            writer.WriteEntry(StringTable.GetString(1522556903), string.Format(StringTable.GetString(1522556905), GeneralUtils.BytesToHex(GetDocumentHash())));
        }

        writer.WriteEndBlock();
        // The trailer ends with a blank statement, a keyword statement, and then the table offset
        // from WriteTableHeader, formatted by HexEncoder.bsut.
        writer.WriteStatement();
        writer.WriteStatement(StringTable.GetString(1522556890));
        writer.WriteStatement(HexEncoder.bsut(tableOffset));
    }

    private byte[] GetDocumentHash()
    {
        // Computed at most once. Eight metadata fields, with the two dates formatted through
        // HexEncoder.bstv, go into one string, which is UTF-8 encoded and hashed by ByteHasher.
        // Later metadata changes do not alter the cached value.
        if (documentHash != null)
        {
            return documentHash;
        }

        string text = string.Format(StringTable.GetString(1522556874), metadata.GetKeywords(), metadata.GetComments(), metadata.GetManager(), metadata.GetTitle(), metadata.GetAuthor(), metadata.GetSubject(), HexEncoder.bstv(metadata.GetModifiedDate()), HexEncoder.bstv(metadata.GetPrintedDate()));
        documentHash = new ByteHasher().ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
        return documentHash;
    }

    public Stream GetStream()
    {
        return writer.GetStream();
    }

    public DocumentMetadata2 GetProfile()
    {
        return metadata;
    }

    /// <summary>
    /// Replaces the metadata object; this affects the document hash only if GetDocumentHash has not
    /// yet run.
    /// </summary>
    public void SetProfile(DocumentMetadata2 value)
    {
        metadata = value;
    }

    public LinkTable GetLinkTable()
    {
        return linkTable;
    }

    internal RenderContext3 GetContext()
    {
        return context;
    }

    /// <summary>
    /// The accessors from here on forward to the display settings block or its sub-blocks, except
    /// those for the current page, the processor registry and the context.
    /// </summary>
    public PageLayout2 GetFontSet()
    {
        return displaySettings.GetDisplayFlags();
    }

    public void SetFontSet(PageLayout2 value)
    {
        displaySettings.SetDisplayFlags(value);
    }

    public PageModeType GetStyleSet()
    {
        return displaySettings.GetWindowState();
    }

    public void SetStyleSet(PageModeType value)
    {
        displaySettings.SetWindowState(value);
    }

    internal FormFieldsNode GetFormFields()
    {
        return displaySettings.GetExtraBlock();
    }

    public Page2 GetCurrentPage()
    {
        return currentPage;
    }

    internal PageFrame GetPageFrame()
    {
        return GetPageTree().GetTableWriter();
    }

    internal ProcessorRegistry GetAnnotationSet()
    {
        return processors;
    }

    internal NodeTree GetPageLayout()
    {
        return displaySettings.GetLayoutOptions();
    }

    internal NameTableBlock GetPageTree()
    {
        return displaySettings.GetPrimaryOptions();
    }

    public ExportOptions GetMetadata()
    {
        return displaySettings.GetSecondaryDisplay();
    }

    /// <summary>
    /// The render context is released here. An owned stream is closed by Finish, or here when the
    /// document was not finished.
    /// </summary>
    public void Dispose()
    {
        if (context != null)
        {
            context.Dispose();
        }

        if (ownsStream && !finished && writer != null)
        {
            writer.Close();
        }
    }
}
