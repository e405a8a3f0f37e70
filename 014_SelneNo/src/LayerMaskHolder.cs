/// <summary>
/// Keeps one BlendMode2 value behind a getter and setter, with no checks.
/// </summary>
internal sealed class LayerMaskHolder : FilterableEntry {
    private BlendMode2 maskData;

    public LayerMaskHolder() {
    }

    public BlendMode2 GetMaskData() {
        return this.maskData;
    }

    public void SetMaskData(BlendMode2 value) {
        this.maskData = value;
    }
}
