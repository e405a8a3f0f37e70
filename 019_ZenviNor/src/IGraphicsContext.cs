/// <summary>
/// Graphics context contract: it reads and writes drawing state such as brushes, pens, line style,
/// font, text layout, transform, clip and flags, and builds paths from figures, polygons, curves,
/// arcs and text before filling or stroking them.
/// </summary>
internal interface IGraphicsContext
{
    IDocumentState GetState();
    bool IsActive();
    ITextRenderer GetPathData();
    FloatRect GetFillBrush();
    FloatRect GetStrokeBrush();
    void SetStrokeBrush(FloatRect brush);
    float GetLineWidth();
    SampledCurve GetLineCap();
    void SetLineCap(SampledCurve lineCap);
    ElementBase4 GetFont();
    CurveSettings GetTextFormat();
    void SetTextFormat(CurveSettings format);
    RenderOptions2 GetTextAlign();
    void SetTextAlign(RenderOptions2 align);
    char GetFillChar();
    void SetFillChar(char fillChar);
    Offset2D GetStartPoint();
    void SetStartPoint(Offset2D point);
    Offset2D GetEndPoint();
    void SetEndPoint(Offset2D point);
    void BeginFigure();
    /// <summary>
    /// closed is passed with the point array, so one call adds either an open or a closed polygon.
    /// </summary>
    void AddPolygon(bool closed, float[] points);
    void AddPolyline(float[] points);
    void AddText(string text);
    void MoveTo(float x, float y);
    /// <summary>
    /// One bool parameter selects which of two pens is read; SetPen uses the same bool to choose
    /// the slot written.
    /// </summary>
    FontGlyph GetPen(bool stroke);
    void SetPen(FontGlyph pen, bool stroke);
    void BeginPath();
    void EndPath();
    void Fill();
    void CloseFigure();
    void Stroke();
    void Save();

    void DrawChar(char character);
    void Restore();
    /// <summary>
    /// Draws the current path with a fill flag and a ClipFlag value chosen per call.
    /// </summary>
    void DrawCurrentPath(bool fill, ClipFlag clip);
    void AddArc(float radius, float angle, bool largeArc, bool sweep);
    void AddBezier(float x, float y, float tension, bool relative);
    void LineTo(float x, float y);
    /// <summary>
    /// Overloaded: the second form also takes an angle, placed between height and relative.
    /// </summary>
    void OnCropStart(float x, float y, float width, float height, bool relative);
    void OnCropStart(float x, float y, float width, float height, float angle, bool relative);
    void AddCurvePoints(float[] points, bool relative);
    void AddClosedCurve(float[] points, bool relative);
    void SetLineStyle(float width, int style, bool scaled);
    void SetPixelFormat(int format, float horizontalResolution, float verticalResolution);
    void DrawImage(int width, int height, int stride, byte[] data);
    void ScaleCanvas(float scaleX, float scaleY);
    /// <summary>
    /// TranslateCanvas takes int offsets, while ScaleCanvas takes float factors.
    /// </summary>
    void TranslateCanvas(int x, int y);
    TextLayoutEngine2 GetClip();
    ShadingState GetTransform();
    void SetTransform(ShadingState transform);
    /// <summary>
    /// PushClip and PopClip each take a FilterSettings value, so callers pass the clip on both
    /// calls.
    /// </summary>
    void PushClip(FilterSettings clip);
    void PopClip(FilterSettings clip);
    int GetQualityLevel();
    void SetQualityLevel(int level);
    void SetDashArray(float[] dashes);
    bool GetIsAntialiased();
    void SetIsAntialiased(bool value);
    bool GetIsVisible();
    void SetIsVisible(bool value);
    bool GetIsFilled();
    void SetIsFilled(bool value);
    bool GetIsStroked();
    void SetIsStroked(bool value);
    bool GetIsClosed();
    void SetIsClosed(bool value);
    bool GetIsBold();
    void SetIsBold(bool value);
    int GetLayerIndex();
    void SetLayerIndex(int index);
    bool GetIsItalic();
    void SetIsItalic(bool value);
    float GetRotation();
    void SetRotation(float rotation);
    float GetScaleX();
    void SetScaleX(float scale);
    float GetScaleY();
    void SetScaleY(float scale);
    float GetOpacity();
    void SetOpacity(float opacity);

}
