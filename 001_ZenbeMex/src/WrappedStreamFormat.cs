using System.IO;

/// <summary>
/// Part writer that wraps the output stream and writes no body.
/// </summary>
internal sealed class WrappedStreamFormat : PartWriterBase
{
    public WrappedStreamFormat()
    {
    }

    protected override Stream WrapStream(Stream stream)
    {
        // The output is wrapped so that writers cannot seek it.
        return new UnseekableStream(stream);
    }

    internal override bool NeedsEnvelope
    {
        get { return false; }
    }

    /// <summary>
    /// The body is intentionally empty, and NeedsEnvelope is false, so nothing is written.
    /// </summary>
    internal override void WriteBody(ElementWriter2 writer)
    {
    }

    internal override string ContentType
    {
        get { return StringTable.GetString(1247085044); }
    }
}
