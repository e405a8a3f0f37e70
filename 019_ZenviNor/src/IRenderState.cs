/// <summary>
/// Render state accessors for brush, clip enabling and antialiasing, plus setters for origin and
/// clip bounds.
/// </summary>
internal interface IRenderState
{
    DrawingCanvas GetBrush();
    void SetBrush(DrawingCanvas brush);
    bool GetClipEnabled();
    void SetClipEnabled(bool enabled);
    bool GetAntialias();
    void SetAntialias(bool enabled);
    void SetOrigin(ZenviNor.Point origin);
    void SetClipBounds(ZenviNor.Rectangle bounds);
}
