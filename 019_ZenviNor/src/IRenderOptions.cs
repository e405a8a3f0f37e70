/// <summary>
/// Render settings with getter and setter pairs for size, opacity, scale, rotation, alignment,
/// priority, style, miter limit, pen, fill, stroke, brush, layer, effect and transform, plus Save,
/// Commit, Rollback, Reset and Refresh operations. Bounds are set in one call that takes a kind and
/// four floats, yet only the kind can be read back, through GetBoundsKind. FillAttributes takes an
/// AttributeBuilder and a flag and returns a bool.
/// </summary>
internal interface IRenderOptions
{
    void Apply(IColorAdjustment p0);
    void Reset();
    void Save();
    void Refresh();
    void Commit();
    void Rollback();
    float GetWidth();
    void SetWidth(float p0);
    float GetHeight();
    void SetHeight(float p0);
    float GetOpacity();
    void SetOpacity(float p0);
    int GetBoundsKind();
    void SetBounds(int p0, float p1, float p2, float p3, float p4);
    Offset2D GetBrush();
    void SetBrush(Offset2D p0);
    FloatRect GetLayer();
    void SetLayer(FloatRect p0);
    float GetScaleX();
    void SetScaleX(float p0);
    float GetScaleY();
    void SetScaleY(float p0);
    int GetRotation();
    void SetRotation(int p0);
    int GetAlignment();
    void SetAlignment(int p0);
    int GetPriority();
    void SetPriority(int p0);
    int GetStyle();
    void SetStyle(int p0);
    float GetMiterLimit();
    void SetMiterLimit(float p0);
    void SetCap(int p0);
    Offset2D GetPen();
    void SetPen(Offset2D p0);
    Offset2D GetFill();
    void SetFill(Offset2D p0);
    Offset2D GetStroke();
    void SetStroke(Offset2D p0);
    IColorAdjustment GetEffect();
    void SetEffect(IColorAdjustment p0);
    bool FillAttributes(AttributeBuilder p0, bool p1);
    Brush6 GetTransform();
    void SetTransform(Brush6 p0);
}
