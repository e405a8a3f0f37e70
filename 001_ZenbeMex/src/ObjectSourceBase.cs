/*
 * Base for objects read from a document part linked to a CertificateChain entry. Names come from
 * the certificate on the entry or on the part's header. Content comes from sections opened with
 * key parameters, and package bytes come from the part's tag. Subclasses supply OpenEntry, which
 * ReadDecodedBytes reads to the end.
 */
using System;
using System.IO;

internal abstract class ObjectSourceBase
{
    internal ObjectSourceBase(CertificateChain d, IDocumentPart e)
    {
        this.entry = d;
        this.part = e;
    }

    internal string GetStoreName()
    {
        return this.part.GetHeader().GetCertificate().eock();
    }

    public PropertyBag2 GetProperties()
    {
        return this.properties;
    }

    public CertificateChain GetEntry()
    {
        return this.entry;
    }

    public string GetName()
    {
        return this.entry.GetCertificate().eock();
    }

    public AsnObject GetArchiveFile()
    {
        NodeBase2 intermediate = this.entry.GetIntermediate();
        // Returns null when the entry has no intermediate node.
        if (intermediate == null)
        {
            return null;
        }
        return intermediate.zip();
    }

    internal EmbeddedPackage OpenReader(KeyParameter d)
    {
        IStreamProvider provider = this.part.GetSection(d);
        EmbeddedPackage result;
        try
        {
            result = new EmbeddedPackage(provider.OpenStream());
        }
        catch (IOException ex)
        {
            throw new MailMergeException(StringTable2.Lookup(-2077992373), ex);
        }
        return result;
    }

    public byte[] ReadDecodedBytes(ICipherParameters d)
    {
        byte[] result;
        try
        {
            result = DocumentConversionHelpers.ReadAllBytes(this.OpenEntry(d).ecxa());
        }
        catch (IOException ex)
        {
            string message = StringTable2.Lookup(-2077992323);
            IOException ex2 = ex;
            // Here the I/O failure becomes a plain Exception with the original's text appended to
            // the message, and no inner exception is kept.
            throw new Exception(message + ((ex2 != null) ? ex2.ToString() : null));
        }
        return result;
    }

    public byte[] GetPackageBytes()
    {
        // The bytes are cached after the first successful read. If the tag is not an ITextStream
        // the field stays null, and the lookup is retried on every call.
        if (this.packageBytes == null)
        {
            ITextStream textStream = this.part.GetTag() as ITextStream;
            if (textStream != null)
            {
                this.packageBytes = PackageReader3.aaeg(textStream);
            }
        }
        return ByteArrayHelper.achy(this.packageBytes);
    }

    public abstract EmbeddedPackage OpenEntry(ICipherParameters p0);

    internal PropertyBag2 properties = new PropertyBag2();

    internal CertificateChain entry;

    internal IDocumentPart part;

    private byte[] packageBytes;
}
