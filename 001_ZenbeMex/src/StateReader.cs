/// <summary>
/// Reads a BrushInfo state as an Int32 from the parameters on creation, keeping Alternate and
/// mapping any other value to Default.
/// </summary>
internal sealed class StateReader : RecordParser4 {
    private BrushInfo state;
    public StateReader() {
    }
    protected override void OnCreated() {
        SetState((BrushInfo)GetParameters().ReadInt32());
        if (GetState() != BrushInfo.Alternate) {
            SetState(BrushInfo.Default);
        }
    }
    public BrushInfo GetState() {
        return state;
    }
    private void SetState(BrushInfo value) {
        state = value;
    }
}
