/// <summary>
/// Drives a document save. Step calls buffer.aebt, passes whether the save state still has pending
/// work to amna, and returns the current result. ProcessNext writes the node from buffer.devu to
/// the save state and returns true once amnd is false or nothing is pending.
/// </summary>
internal sealed class StepRunner : FieldReaderBase, IEnabled {
    private readonly DocumentSaveState saveState;
    private readonly FieldBuffer buffer;
    public StepRunner(LayoutContext4 context, IDocumentWriter writer, bool flag) : base(context, flag) {
        buffer = new FieldBuffer(amnf(), this);
        saveState = new DocumentSaveState(context, writer);
    }
    public ShapeGroup GetResult() {
        return saveState.GetResult();
    }
    protected override ShapeGroup Step() {
        buffer.aebt();
        amna(saveState.HasPendingState());
        return saveState.GetResult();
    }
    bool IEnabled.ProcessNext() {
        saveState.WriteNode(buffer.devu());
        return !amnd() || !saveState.HasPendingState();
    }
}
