/*
 * Holds a DebugLogger given at construction and exposes it to subclasses, which implement Log.
 */
#nullable disable
[LabelAttribute2("Used in C# with debug class for logging.")]
[LabelAttribute12("Used in C# with debug class for logging.")]
internal abstract class TraceWriterBase
{
  private readonly DebugLogger sink;

  protected TraceWriterBase(DebugLogger sink) => this.sink = sink;

  protected void WriteLine(string message)
  {
  }

  protected DebugLogger GetSink() => this.sink;

  internal abstract void Log(string message);
}
