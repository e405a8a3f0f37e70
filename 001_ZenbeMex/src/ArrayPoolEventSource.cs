/// <summary>
/// Declares an event source named System.Buffers.ArrayPoolEventSource and exposes one shared static
/// instance, Log, created when the class is first initialized.
/// </summary>
[System.Diagnostics.Tracing.EventSourceAttribute(Name = "System.Buffers.ArrayPoolEventSource")]
internal sealed class ArrayPoolEventSource : System.Diagnostics.Tracing.EventSource {
    public ArrayPoolEventSource() {
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly ArrayPoolEventSource Log = new ArrayPoolEventSource();
}
