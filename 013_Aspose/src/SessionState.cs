/// <summary>
/// StateBase copy that adds a ScanOrder context and a 16-bit flags value, both left at their
/// defaults by the constructor.
/// </summary>
internal sealed class SessionState : StateBase
{
    private ScanOrder context;
    private short flags;
    internal SessionState(StateBase source)
        : base(source)
    {
    }
    internal ScanOrder Context()
    {
        return this.context;
    }
    internal void Context(ScanOrder value)
    {
        this.context = value;
    }
    internal short Flags()
    {
        return this.flags;
    }
    internal void Flags(short value)
    {
        this.flags = value;
    }
}
