/*
 * Reads a package from a stream, or from a read-only byte array, and builds its certificate chain
 * and content collection up front. The main part, the alternative part and the content bytes are
 * built on first request and cached. The constructor wraps a stream from ampc().dfcy(4) in
 * SingleUseStream and binds it with the certificates through CipherSettings.RowLayoutBinder.
 * GetContentBytes calls GetMainPart before reading ampe().cqyw(), so the main part is built first.
 */
using System.Diagnostics;
using System.IO;

internal sealed class ProtectedDocument : StreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal eir content;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bpy Package;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CertificateChain certificates;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] contentBytes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Context2 mainPart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Context2 altPart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool mainPartPending;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool altPartPending;

    /// <summary>
    /// The MemoryStream over data is created non-writable.
    /// </summary>
    public ProtectedDocument(byte[] data)
      : this((Stream)new MemoryStream(data, false))
    {
    }

    public ProtectedDocument(Stream stream)
      : base(stream)
    {
        // Both parts are marked pending, so each is built on its first request.
        this.mainPartPending = true;
        this.altPartPending = true;
        // The package comes from the base member eqcs via dfcy(16). The collection built from
        // amoz().zip() is later combined with the certificate-bound part into content.
        this.Package = new bpy((IParagraphWalker)(object)this.eqcs.dfcy(16));
        Asn1Collection collection = Asn1Collection.cbag((object)this.Package.amoz().zip());
        this.certificates = this.Package.ampa();
        IStreamProvider provider = new SingleUseStream(((IStreamSource2)(object)this.Package.ampc().dfcy(4)).OpenStream());
        IDocumentPart part = new CipherSettings.RowLayoutBinder(this.certificates, provider);
        this.content = CipherSettings.BuildCollection(collection, part);
    }

    public CertificateChain GetHeader() => this.certificates;

    public string GetContentType() => this.certificates.GetCertificate().eocj();

    /// <summary>
    /// Null when the chain has no intermediate.
    /// </summary>
    public AsnObject GetIssuer() => this.certificates.GetIntermediate()?.zip();

    public eir GetContent() => this.content;

    public byte[] GetContentBytes()
    {
        // Read once and cached. Every call returns ByteArrayHelper.achy applied to the cached
        // array.
        if (this.contentBytes == null)
        {
            this.GetMainPart();
            this.contentBytes = this.Package.ampe().cqyw();
        }
        return ByteArrayHelper.achy(this.contentBytes);
    }

    public Context2 GetMainPart()
    {
        // The pending flag is cleared before building. A null walker, a null result or a thrown
        // BuildSequence therefore leaves later calls returning null without another attempt.
        // GetAltPart below behaves the same way.
        if (this.mainPart == null && this.mainPartPending)
        {
            IRunWalker walker = this.Package.ampd();
            this.mainPartPending = false;
            if (walker != null)
                this.mainPart = DocumentConversionHelpers.BuildSequence(walker);
        }
        return this.mainPart;
    }

    public Context2 GetAltPart()
    {
        if (this.altPart == null && this.altPartPending)
        {
            IRunWalker walker = this.Package.ampf();
            this.altPartPending = false;
            if (walker != null)
                this.altPart = DocumentConversionHelpers.BuildSequence(walker);
        }
        return this.altPart;
    }
}
