/// <summary>
/// Binds an offset to a parameter set
/// </summary>
internal sealed class OffsetBinding
{
    /// <summary>
    /// This is a plain holder, and neither setter validates its value.
    /// </summary>
    private long offset;
    private ParameterSet2 target;

    public long GetOffset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public ParameterSet2 GetTarget()
    {
        return target;
    }

    public void SetTarget(ParameterSet2 value)
    {
        target = value;
    }
}
