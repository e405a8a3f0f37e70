/// <summary>
/// Adds nothing to HeaderReaderBase beyond passing the header to its constructor.
/// </summary>
internal sealed class ReaderAdapter : HeaderReaderBase
{
    internal ReaderAdapter(FileHeader3 header) : base(header)
    {
    }
}
