internal sealed class SentinelRecord: BuilderBase
{
    public SentinelRecord()
    {
    }
}
