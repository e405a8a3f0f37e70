internal sealed partial class RenderOptions5 : IIndexedResource {
    private bool initialized;
    private FillKind fillKind;
    private float width;
    private ArgbColor3 color;
    private int transparency;
    private HatchStyleValue hatchStyle;
    private byte[] patternData;
    private RenderOptions5.LineStyle lineStyle;
    private int[] dashPattern;
    /// <summary>
    /// Defaults are solid fill and solid line, width 1, black color and horizontal hatch, while
    /// transparency stays 0, the pattern and dash arrays stay null and initialized stays false.
    /// </summary>
    internal RenderOptions5() {
        fillKind = FillKind.Solid;
        width = 1f;
        color = ArgbColor3.Black;
        hatchStyle = HatchStyleValue.Horizontal;
        lineStyle = RenderOptions5.LineStyle.Solid;
    }
}
