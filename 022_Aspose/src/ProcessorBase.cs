/// <summary>
/// Base for processors, each of which must implement ApplyTo on a stream wrapper.
/// </summary>
internal abstract class ProcessorBase
{
    protected ProcessorBase()
    {
    }

    [OverrideRequired(true)]
    public abstract void ApplyTo(StreamWrapper2 stream);
}
