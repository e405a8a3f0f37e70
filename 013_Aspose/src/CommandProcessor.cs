/// <summary>
/// Base for processors that pass a record and a drawing state through three abstract steps. The
/// constructor binds both protected handlers, the void one and the bool one, to the owner's G1iFd
/// method group.
/// </summary>
internal abstract class CommandProcessor
{
    protected readonly RecordAction primaryHandler;
    protected readonly ConditionalAction conditionalHandler;

    public delegate void RecordAction(FileHeader3 record, DrawingState state);

    public delegate bool ConditionalAction(FileHeader3 record, DrawingState state);

    public abstract void ProcessFirst(FileHeader3 record, DrawingState state);

    public abstract void ProcessSecond(FileHeader3 record, DrawingState state);

    public abstract void ProcessThird(FileHeader3 record, DrawingState state);

    protected CommandProcessor(HandlerOwner owner)
    {
        this.primaryHandler = owner.G1iFd;
        this.conditionalHandler = owner.G1iFd;
    }
}
