using System;
using System.IO;
using System.Linq;


/// <summary>
/// Base type of encoded objects that can be read from binary data.
/// </summary>
internal abstract class PdfObject : AsnEncodable
{
    internal abstract void WriteTo(Asn1OutputStream output);

    protected abstract bool IsEqualTo(PdfObject other);

    protected abstract int ComputeHashCode();

    /// <summary>
    /// Reads an object from the given byte array.
    /// </summary>
    /// <param name="binary">Serialized binary data.</param>
    /// <returns>Returns the deserialized object.</returns>
    public static PdfObject ReadFromBytes(byte[] binary)
    {
        // Only InvalidCastException is turned into IOException. Other exceptions from the reader
        // propagate unchanged.
        try { return new Asn1InputStream(binary).ReadObject(); }
        catch (InvalidCastException) { throw new IOException("cannot recognise object in stream"); }
    }

    /// <summary>
    /// Reads an object from the given stream.
    /// </summary>
    /// <param name="stream">Stream containing binary data.</param>
    /// <returns>Returns the deserialized object.</returns>
    public static PdfObject ReadFromStream(Stream stream)
    {
        try { return new Asn1InputStream(stream).ReadObject(); }
        catch (InvalidCastException) { throw new IOException("cannot recognise object in stream"); }
    }

    /// <summary>
    /// Sealed, so every encoded object is its own content.
    /// </summary>
    public sealed override PdfObject GetContent() { return this; }

    /// <summary>
    /// Equality and hashing both go through the abstract members, so subclasses define them
    /// together.
    /// </summary>
    internal bool CompareWith(PdfObject otherCosObject) { return IsEqualTo(otherCosObject); }
    internal int HashOf() { return ComputeHashCode(); }
}
