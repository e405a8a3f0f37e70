/// <summary>
/// Writer whose Process override does nothing, leaving both reader and sink untouched.
/// </summary>
internal sealed class NoOpRecordHandler : WriterBase
{
    protected override void Process(ReadContext reader, ValueSink dir)
    {
    }
}
