/*
 * Compresses whatever is written to it: each Write hands the bytes to a DeflateEncoder in compress
 * mode, then flushes the encoder and calls its bxsh before returning.
 */
#region Namespaces

using System.Diagnostics;

#endregion

internal sealed class BinaryDataReader : FilterOutputStream
{
    internal BinaryDataReader(System.IO.Stream stream)
        : base(stream)
    {
        this.encoder = new DeflateEncoder(this.apay, StreamMode.Compress, ByteValue2.Default, BufferSize.Zlib, false);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        encoder.Write(buffer, offset, count);
        encoder.Flush();
        encoder.bxsh();
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DeflateEncoder encoder;
}
