/// <summary>
/// Adapts a Canvas2 to the ImageLoaderBase contract. X and Y are fixed at 0, width and height come
/// from the canvas, and the angle and opacity overrides return the canvas's horizontal and vertical
/// DPI. LoadStream and LoadFile pass the stream or path to the canvas's Write6 and Write5 calls,
/// the first with the PNG format id. Dispose disposes the wrapped canvas.
/// </summary>
internal sealed class WrappedByteSource : ImageLoaderBase {
    private Canvas2 source;
    public WrappedByteSource(Canvas2 source) {
        this.source = source;
    }
    public Canvas2 GetSource() {
        return source;
    }
    public override int GetX() {
        return 0;
    }
    public override int GetY() {
        return 0;
    }
    public override int GetWidth() {
        return source.GetWidth();
    }
    public override int GetHeight() {
        return source.GetHeight();
    }
    public override float GetAngle() {
        return source.GetDpiX();
    }
    public override float GetOpacity() {
        return source.GetDpiY();
    }
    /// <summary>
    /// Creates a new DelegatingWrapper on every call, over the RenderBridge view of the canvas.
    /// </summary>
    public override Canvas3 GetMatrix() {
        return new DelegatingWrapper(RenderBridge.FromHandle(source));
    }
    public override void Dispose() {
        source.Dispose();
    }
    public override void LoadStream(System.IO.Stream stream) {
        source.Write6(stream, ImageFormatId.GetPng());
    }
    public override void LoadFile(string path) {
        source.Write5(path);
    }
    /// <summary>
    /// Returns the canvas itself when it already is a RasterImage3. Otherwise it wraps the canvas
    /// in a new RasterImage3 on every call.
    /// </summary>
    public override RasterImage3 GetDocument() {
        if ((object)source is RasterImage3) {
            return (RasterImage3)(object)source;
        }
        return new RasterImage3(source);
    }
}
