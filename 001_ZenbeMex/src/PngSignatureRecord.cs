/// <summary>
/// Reads and writes a fixed three-byte signature.
/// </summary>
internal sealed class PngSignatureRecord : BinarySerializable
{
    /// <summary>
    ///  Ctor.
    /// </summary>
    /// <param name="reader">Stream the signature is read from.</param>
    public PngSignatureRecord(PeekableStream reader)
    {
        // The reader overwrites the preset bytes with whatever three bytes the stream holds. It
        // does not check them against the preset.
        reader.ReadFully(mPngSignature);
    }

    /// <summary>
    /// Writes the signature to the provided writer.
    /// </summary>
    /// <param name="writer">Writer which receives the signature.</param>
    public override void WriteContent(BinaryObjectWriter writer)
    {
        writer.Write(ByteClass.Signature, mPngSignature);
    }

    /// <summary>
    /// These preset bytes are what gets written if the object is constructed without reading.
    /// </summary>
    private readonly byte[] mPngSignature = new byte[] { 80, 71, 80 };
}
