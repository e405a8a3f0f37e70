/// <summary>
/// Holds a canvas, a viewport and a cursor as plain mutable fields with get and set pairs; being a
/// struct, each copy changes independently of the value it was copied from.
/// </summary>
internal struct RenderState8
{
    private Canvas2 canvas;
    private CompressionScheme viewport;
    private ParamCollection cursor;

    public Canvas2 GetCanvas() => this.canvas;

    public void SetCanvas(Canvas2 value) => this.canvas = value;

    public CompressionScheme GetViewport() => this.viewport;

    public void SetViewport(CompressionScheme value) => this.viewport = value;

    public ParamCollection GetCursor() => this.cursor;

    public void SetCursor(ParamCollection value) => this.cursor = value;
}
