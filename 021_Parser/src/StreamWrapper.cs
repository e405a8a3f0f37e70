/*
 * Forwards flushing, seeking, length, position and disposal to an inner stream. Read and Write
 * throw NotSupportedException, and CanRead and CanWrite stay abstract, so concrete subclasses must
 * supply them.
 */
using System;
using System.IO;


internal abstract class StreamWrapper : Stream
{
    protected Stream innerStream;
    protected StreamWrapper(Stream stream) => innerStream = stream;
    /// <summary>
    /// Reads from the inner stream directly, bypassing this wrapper's own Read.
    /// </summary>
    public byte[] ToByteArray() { return TypeCodeRegistry.ReadAllBytes(innerStream); }
    public override void Flush() { innerStream.Flush(); }
    public override long Seek(long offset, SeekOrigin origin) { return innerStream.Seek(offset, origin); }
    public override void SetLength(long value) { innerStream.SetLength(value); }
    public override bool CanSeek { get { return innerStream.CanSeek; } }
    public override long Length { get { return innerStream.Length; } }
    public override long Position { get { return innerStream.Position; } set { innerStream.Position = value; } }
    public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
    public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
    /// <summary>
    /// The inner stream is released only on an explicit Dispose, not on the finalizer path.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposing) return;
        innerStream.Close();
        innerStream.Dispose();
    }
}
