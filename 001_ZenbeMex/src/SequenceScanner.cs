/// <summary>
/// Abstract base whose subclasses read a run from an fhm source into either a char or a byte
/// buffer, returning an int.
/// </summary>
internal abstract class SequenceScanner
{
    protected SequenceScanner()
    {
    }

    internal abstract int ReadByteRun(fhm source, SpanView<char> buffer);

    internal abstract int ReadByteRun(fhm source, SpanView<byte> buffer);
}
