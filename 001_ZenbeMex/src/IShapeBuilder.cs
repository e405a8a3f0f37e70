/// <summary>
/// Declares building from a texture brush, bounds and image data, plus copying itself, a readiness
/// check and writing line style.
/// </summary>
internal interface IShapeBuilder
{
    void Build(TextureBrush brush, IBoundsSource bounds, ImageData3 image);
    IShapeBuilder Copy();
    ToneKind GetOptions();
    bool IsReady();
    void ApplyLineStyle(AttributeWriter2 writer);
}
