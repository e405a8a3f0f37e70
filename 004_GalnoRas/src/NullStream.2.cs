/// <summary>
/// Base for write-only streams that write the data byte by byte.
/// </summary>
internal abstract class WriteOnlyStream : global::System.IO.Stream
{
    /// <summary>
    /// Set by Close and read only by CanWrite; nothing resets it.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.Boolean closed;

    public sealed override global::System.Boolean CanRead
    {
        get
        {
            return false;
        }
    }

    public sealed override global::System.Boolean CanSeek
    {
        get
        {
            return false;
        }
    }

    public sealed override global::System.Boolean CanWrite
    {
        get
        {
            // Reports false once Close has run, and true before that.
            return !this.closed;
        }
    }

    /// <summary>
    /// Close only sets the flag; it does not call the base Stream.Close.
    /// </summary>
    public override void Close()
    {
        this.closed = true;
    }

    /// <summary>
    /// Writes are not buffered here, so Flush has nothing to do.
    /// </summary>
    public override void Flush()
    {
    }

    /// <summary>
    /// The stream cannot seek, so length, position, reading, seeking and resizing all throw
    /// NotSupportedException.
    /// </summary>
    public sealed override global::System.Int64 Length
    {
        get
        {
            throw new global::System.NotSupportedException();
        }
    }

    public sealed override global::System.Int64 Position
    {
        get
        {
            throw new global::System.NotSupportedException();
        }
        set
        {
            throw new global::System.NotSupportedException();
        }
    }

    public sealed override global::System.Int32 Read(global::System.Byte[] buffer, global::System.Int32 offset, global::System.Int32 count)
    {
        throw new global::System.NotSupportedException();
    }

    public sealed override global::System.Int64 Seek(global::System.Int64 offset, global::System.IO.SeekOrigin origin)
    {
        throw new global::System.NotSupportedException();
    }

    public sealed override void SetLength(global::System.Int64 value)
    {
        throw new global::System.NotSupportedException();
    }

    /// <summary>
    /// Forwards each byte in [offset, offset + count) to WriteByte, so a subclass must override
    /// WriteByte, because Stream.WriteByte by default routes back into Write. No range check is
    /// done: a range past the buffer end throws IndexOutOfRangeException on the first missing
    /// index, and a count of 0 writes nothing.
    /// </summary>
    public override void Write(global::System.Byte[] buffer, global::System.Int32 offset, global::System.Int32 count)
    {
        global::System.Int32 end = offset + count;
        for (global::System.Int32 i = offset; i < end; i++) {
            this.WriteByte(buffer[i]);
        }
    }

    /// <summary>
    /// Writes the buffer to the stream.
    /// </summary>
    ///
    /// <param name="buffer">
    /// The buffer.
    /// </param>
    public virtual void WriteAll(global::System.Byte[] buffer)
    {
        // Writes the whole buffer from index 0; a null buffer throws when Length is read.
        this.Write(buffer, 0, buffer.Length);
    }
}

/// <summary>
/// Represents an image written to the SVG output.
/// </summary>
internal sealed class SvgImageElement : global::SignatureHandlerBase
{
    /// <summary>
    /// Unique identifier.
    /// </summary>
    private readonly System.String id;

    /// <summary>
    /// Image kind.
    /// </summary>
    private readonly global::ImageKind imageKind;

    /// <summary>
    /// File contents.
    /// </summary>
    private readonly global::System.Byte[] data;

    /// <summary>
    /// Image size.
    /// </summary>
    private readonly global::RasterMetrics size;

    /// <summary>
    /// Initializes a new instance of the <see cref="global::SvgImageElement"/> class.
    /// </summary>
    internal SvgImageElement(System.String id, System.Byte[] data, global::SvgRenderer3 renderer)
        : base(renderer)
    {
        this.id = id;
        this.data = data;
        // Kind and size are detected from the bytes once, at construction, and reused for every
        // later write.
        this.imageKind = global::ImageDecoder.bywb(data);
        this.size = global::ImageDecoder.bywc(data);
    }

    /// <summary>
    /// Saves the image to the output document.
    /// </summary>
    internal void WriteImageElement()
    {
        System.String href;
        // When bqoh is false, the bytes are saved as a separate resource named id.extension and
        // href is the value SaveResource returns; otherwise they are embedded as a data URI.
        if (!this.GetStore().Host().bqoh()) {
            System.String s = System.String.Format("{0}.{1}", this.id, global::PartClassifier.cgdp(this.imageKind));
            href = this.GetStore().SaveResource(s, this.data, false);
        }
        else {
            // The data URI takes the MIME text from cgdo and the Base64 form of the whole byte
            // array, for example data:<mime>;base64,<payload>.
            System.String s = "data:{0};base64,{1}";
            href = System.String.Format(s, global::PartClassifier.cgdo(this.imageKind), global::System.Convert.ToBase64String(this.data));
        }
        // The call with "image" comes before the four attribute pairs, and the parameterless call
        // of the same method comes after them.
        this.GetRepository().__n7477d377f41da2be65471e18("image");
        this.GetRepository().__ncca884b5e7a30f92ade06c2f("id", this.id);
        this.GetRepository().__ncca884b5e7a30f92ade06c2f("xlink:href", href);
        // Width and height are converted to Single before formatting with aerb.
        this.GetRepository().__ncca884b5e7a30f92ade06c2f("width", global::NumberFormatter2.aerb((System.Single)this.size.GetWidth(), false));
        this.GetRepository().__ncca884b5e7a30f92ade06c2f("height", global::NumberFormatter2.aerb((System.Single)this.size.GetHeight(), false));
        this.GetRepository().__n7477d377f41da2be65471e18();
    }

    /// <summary>
    /// Gets image key.
    /// </summary>
    internal System.String GetImageId()
    {
        return this.id;
    }
}

/// <summary>
/// Implements GZIP compression conversion methods.
/// </summary>
internal sealed class GzipSaver : global::ConverterBase2
{
    /// <summary>
    /// Gets the file type pairs that this saver can produce from the loadable file types.
    /// </summary>
    public static readonly global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::GalnoRas.Conversion.FileTypes.FileType, global::GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo
        = global::ConversionJob.PairFileTypes(global::DocumentFormatCatalog.CanLoad, new global::GalnoRas.Conversion.FileTypes.FileType[] { global::GalnoRas.Conversion.FileTypes.CompressionFileType.Gz, global::GalnoRas.Conversion.FileTypes.CompressionFileType.Gzip });

    protected override void SaveToStream(global::IConvertibleDocument document, global::System.IO.Stream output, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
    {
        // The cast throws InvalidCastException for any document that is not an
        // LzmaArchiveDocument.
        global::LzmaArchiveDocument archiveDocument = (global::LzmaArchiveDocument)document;
        System.IO.MemoryStream s;
        using (Aspose.Zip.Gzip.GzipArchive archive = global::LoaderFactory2.CreateGzipArchive()) {
            s = new System.IO.MemoryStream();
            try {
                // The archive content is first extracted fully into memory, so the whole entry is
                // held there while it is compressed.
                archiveDocument.brsy().Extract(s);
                // Extraction leaves the position at the end of the stream; rewinding to 0 lets the
                // archive read its source from the start.
                s.Position = 0;
                archive.SetSource(s);
                archive.Save(output);
            }
            finally {
                ((System.IDisposable)s).Dispose();
            }
        }
    }
}

/// <summary>
/// Adds shapes to the pages of a diagram.
/// </summary>
internal sealed class ShapeAppender : global::IStreamEncryptor
{
    /// <inheritdoc/>
    public global::System.IO.Stream Encrypt(global::System.IO.Stream input, global::PageObjectData data)
    {
        // The loader is built from the payload and name of the same data that supplies the shapes.
        global::DiagramLoader3 loader = new global::DiagramLoader3(data.GetPayload(), data.GetName());
        using (global::VisioDocument document = new global::VisioDocument(input, loader, true)) {
            global::System.Int32[] pages = data.GetPageNumbers();
            for (global::System.Int32 i = 0; i < pages.Length; i++) {
                global::System.Int32 pageNumber = pages[i];
                // Page numbers are 1-based, so page 1 maps to Pages[0]; a number of 0 or above the
                // page count throws.
                document.resource.Pages[pageNumber - 1].AddShape(
                    data.GetSequence(),
                    data.GetOffset(),
                    data.GetSize(),
                    data.GetChecksum(),
                    global::StreamUtilities2.WrapBytes(data.GetObjectData()),
                    global::StreamUtilities2.WrapBytes(data.GetPayload2()));
            }
            // ahdv is called once without the payload and then once with it, and only the second
            // call's stream is returned; the document is disposed when the using block exits.
            global::DocumentMergerBase.ahdv(document.resource);
            return global::DocumentMergerBase.ahdv(document.resource, data.GetPayload());
        }
    }
}
