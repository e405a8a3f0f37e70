/// <summary>
/// Adds nothing to BinaryRecord2; the constructor only passes the peekable stream to the base.
/// </summary>
internal sealed class ReadOnlyWrapper : BinaryRecord2
{
    public ReadOnlyWrapper(PeekableStream stream) : base(stream)
    {
    }
}
