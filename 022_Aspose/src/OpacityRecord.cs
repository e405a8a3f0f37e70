/// <summary>
/// Adjustment record holding an integer opacity. ApplyTo writes it as an entry whose single text
/// line is the value in invariant form, then finishes the entry.
/// </summary>
internal sealed class OpacityRecord : AdjustmentLayerBase {
    
    private int opacity;
    
    internal OpacityRecord(RenderContext3 context) : 
            base(context) {
    }
    
    internal void SetOpacity(int value) {
        this.opacity = value;
    }
    
    internal int GetOpacity() {
        return this.opacity;
    }
    
    public override void ApplyTo(ImageResourceWriter writer) 
    {
        writer.AddEntry(this);
        writer.WriteTextLine(ValueConverter2.IntToInvariantString(this.opacity));
        writer.Finish();
    }
}
