/// <summary>
/// Maps any bounds to a new solid fill of the stored colour and ignores the bounds.
/// </summary>
internal sealed class ShapeFactory : IBoundsMapper {
    private readonly ArgbColor fillColor;
    public ShapeFactory(ArgbColor config) {
        fillColor = config;
    }
    public BrushDescriptor CreateShape(SelneNo.RectangleF bounds) {
        return new SolidFill(fillColor);
    }
}
