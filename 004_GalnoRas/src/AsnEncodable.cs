/*
 * Subclasses supply a PdfObject content tree, and the byte form comes from writing the object
 * through Asn1ObjectWriter, or through Asn1OutputStream when "DER" is asked for. Equals and
 * GetHashCode both go through GetContent, so any IContentProvider with matching content compares
 * equal.
 */
using System.IO;

internal abstract class AsnEncodable : IContentProvider
{
    public abstract PdfObject GetContent();

    public byte[] GetBytes()
    {
        MemoryStream memoryStream = new MemoryStream();
        new Asn1ObjectWriter(memoryStream).WriteObject(this);
        return memoryStream.ToArray();
    }

    public byte[] GetBytes(string encoding)
    {
        // Only the exact string "DER" picks the other writer; any other value, including "der",
        // falls back to GetBytes().
        if (encoding.Equals("DER"))
        {
            MemoryStream memoryStream = new MemoryStream();
            new Asn1OutputStream(memoryStream).WriteObject(this);
            return memoryStream.ToArray();
        }
        return this.GetBytes();
    }

    public byte[] GetDerOrNull()
    {
        try
        {
            return this.GetBytes("DER");
        }
        catch (IOException)
        {
        }
        // An IOException during DER encoding becomes null; other exceptions still propagate.
        return null;
    }

    public sealed override int GetHashCode()
    {
        return this.GetContent().HashOf();
    }

    public sealed override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        IContentProvider other = obj as IContentProvider;
        if (other == null)
        {
            return false;
        }
        PdfObject content = this.GetContent();
        PdfObject otherContent = other.GetContent();
        // Reference-equal content short-circuits before CompareWith is called.
        return (object)content == (object)otherContent || content.CompareWith(otherContent);
    }
}
