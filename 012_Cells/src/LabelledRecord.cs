/// <summary>
/// Keeps one label string in the bwun field: SetLabel replaces it, all three getters and the Label
/// property return it, and Serialize passes it to writer.thh.
/// </summary>
internal sealed class LabelledRecord : Node2 {
    public override void Serialize(MarkupWriter writer) {
        writer.thh(bwun);
    }
    public override string GetLabel() {
        return bwun;
    }
    public override void SetLabel(string value) {
        bwun = value;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public override string Label {
        get {
            return bwun;
        }
    }
    public override string GetLabelCopy() {
        return bwun;
    }
}
