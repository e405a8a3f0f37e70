/// <summary>
/// Kinds of value a record holds.
/// </summary>
internal enum ValueKind2
{
    AffineTransform,
    AntiAliasGridFit,
    ColorMatrix,
    Default,
    ExtCreatePen,
    Float,
    FloatTriple,
    Point,
    Primary,
    Quad,
    Secondary,
    SetTextContrast,
    dqmp
}
