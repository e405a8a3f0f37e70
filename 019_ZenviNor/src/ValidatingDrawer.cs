/// <summary>
/// Wraps another renderer; both Draw overloads run the byte buffer through IndexMaskUtils.MaskBytes
/// and then pass the same array and arguments to the wrapped renderer.
/// </summary>
internal sealed class ValidatingDrawer : IRenderOptions2 {
    private readonly IRenderOptions2 inner;

    public ValidatingDrawer(IRenderOptions2 inner) {
        this.inner = inner;
    }

    public void Draw(ZenviNor.Rectangle rect, byte[] data, ZenviNor.Point p1, ZenviNor.Point p2) {
        IndexMaskUtils.MaskBytes(data);
        inner.Draw(rect, data, p1, p2);
    }

    public void Draw(ZenviNor.Rectangle rect, byte[] data, ZenviNor.Point p1, ZenviNor.Point p2, EntityAppearance options) {
        IndexMaskUtils.MaskBytes(data);
        inner.Draw(rect, data, p1, p2, options);
    }
}
