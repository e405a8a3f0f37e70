/// <summary>
/// The stage of a rendering or processing run that tracers and layout sinks are told about.
/// </summary>
public enum PolicyKind
{
    Default,
    Begin,
    Starting,
    Started,
    Prepare,
    Allocate,
    Running,
    Processing,
    Process,
    InPlace,
    Render,
    Resolved,
    Complete,
    Finished,
    End,
    Disabled,
}
