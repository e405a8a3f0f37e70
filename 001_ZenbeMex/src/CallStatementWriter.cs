/// <summary>
/// Emits a statement by writing false, then the frame set, then the table writer with a null
/// orientation, all through the same writer.
/// </summary>
internal sealed class CallStatementWriter : StatementWriterBase
{
    public CallStatementWriter(IFrameBounds bounds, ContentWriterSet writers) : 
        base(bounds, writers)
    {
    }

    public override void Emit(FrameSet frames)
    {
        this.GetWriter().Write(false);
        this.GetWriter().Write(frames);
        this.GetWriter().Write(this.GetWriters().GetTableWriter(), (Orientation3)null);
    }
}
