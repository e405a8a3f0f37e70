/// <summary>
/// Copies its owner's extent into its size on each layout pass; before the first pass, GetSize
/// returns an empty SizeF.
/// </summary>
internal sealed class SizedElement : AbstractBase {
    private System.Drawing.SizeF size;
    public SizedElement() {
    }
    protected override void OnLayout() {
        SetSize(GetOwner().GetExtent());
    }
    public System.Drawing.SizeF GetSize() {
        return size;
    }
    private void SetSize(System.Drawing.SizeF value) {
        size = value;
    }
}
