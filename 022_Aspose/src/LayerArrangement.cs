/*
 * Stores a TextLayoutMetrics array and computes the arrangement at construction by calling
 * SetMetrics and then Arrange.
 */
using Aspose.PSD;

internal sealed partial class LayerArrangement
{
    private TextLayoutMetrics[] metrics;

    private float scale;

    private RectangleF bounds;

    private RectangleF contentBounds;

    public LayerArrangement(TextLayoutMetrics[] a)
    {
        this.SetMetrics(a);
        this.Arrange();
    }
}
