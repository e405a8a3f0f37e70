using System.IO;

internal sealed class StreamProcessor : WriteOnlyStream
{
    /// <summary>
    /// Compresses the source stream into the inner stream
    /// </summary>
    public override void CopyFrom(Stream source)
    {
        // Compresses the source directly into the inner stream in fast mode, with no intermediate
        // buffer.
        StreamCompression.CompressTo(source, this.innerStream, OperationMode.Fast);
    }
}
