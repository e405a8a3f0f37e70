/// <summary>
/// Writes a token together with a counter holding its stream length. Write must run before
/// SerializeHeader, because it creates the counter that the header entry describes, and the counter
/// is written after the base content.
/// </summary>
internal sealed class ContentLengthElement : TokenBase
{
    private CounterElement _counter;

    public override void Write(IndexWriter writer)
    {
        _counter = new CounterElement(GetContext());
        _counter.SetCounter((int)GetStream().Length);
        base.Write(writer);
        _counter.Write(writer);
    }

    internal override void SerializeHeader(IndexWriter writer)
    {
        writer.WriteEntry(StringDecoder.DecodeString(312835750), _counter.DescribeIndex());
    }

    internal override string GetKeyword()
    {
        return StringDecoder.DecodeString(312835769);
    }
}
