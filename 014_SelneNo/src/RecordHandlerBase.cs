/// <summary>
/// Abstract subclass of ChecksummedBlock that adds only a protected parameterless constructor.
/// </summary>
internal abstract class RecordHandlerBase : ChecksummedBlock
{
    protected RecordHandlerBase()
    {
    }
}
