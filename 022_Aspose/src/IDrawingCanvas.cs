/// <summary>
/// Adds to IDrawingBase: transforms given as six floats or as a MatrixValue, BeginGroup and
/// EndGroup, and boolean switches including clipping.
/// </summary>
internal interface IDrawingCanvas : IDrawingBase
{
    void Apply(float m11, float m12, float m21, float m22, float dx, float dy);

    void BeginGroup();

    void Apply(MatrixValue matrix);

    void EndGroup();

    void Apply(bool value);

    void SetClipping(bool value);
}
