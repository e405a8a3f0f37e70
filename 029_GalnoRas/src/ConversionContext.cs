/// <summary>
/// Mutable holder for a sequence number and a ReaderState. They stay 0 and null until their setters
/// are called, and neither setter checks its value.
/// </summary>
internal sealed class ConversionContext
{
    private long sequenceNumber;
    private ReaderState layoutInfo;

    public ConversionContext() { }

    public long GetSequenceNumber() { return this.sequenceNumber; }
    public void SetSequenceNumber(long value) { this.sequenceNumber = value; }

    public ReaderState GetLayoutInfo() { return this.layoutInfo; }
    public void SetLayoutInfo(ReaderState value) { this.layoutInfo = value; }
}
