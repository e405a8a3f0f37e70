/// <summary>
/// Applies one scale measure: rendering appends a matrix with that factor at [3,3], and colour
/// values are multiplied by it.
/// </summary>
internal sealed class ScaleTransform4 : ShapeApplierBase {
    private readonly MeasureValue2 scale;
    public ScaleTransform4(MeasureValue2 scale, IThemeResolver resolver) : base(resolver) {
        this.scale = scale;
    }
    public override void Render(BlockNode node, ImageFormat3 format, IParagraphLayout layout) {
        Combiner matrix = new Combiner();
        matrix[3, 3] = (float)scale.Measure();
        node.GetTransform().Append(matrix);
    }
    public override ColorValue2 Convert(ColorValue2 value, IParagraphLayout layout) {
        // The product is truncated to int, so a value of 10 with scale 0.25 gives 2.
        return new ColorValue2((int)(value.GetValue() * (float)scale.Measure()), value);
    }
    public override DefaultPropertyValue GetDefaultValue() {
        return DefaultPropertyValue.Scale;
    }
}
