/*
 * Abstract base that ties a text editor to one chart shape, exposing that shape and deriving the
 * worksheet from the chart it belongs to. ResolveShape lets subclasses swap the stored shape for
 * its counterpart through a mapper.
 */
using System.Runtime.CompilerServices;
internal abstract class ChartShapeWrapper : ShapeTextEditor
{
    private readonly Aspose.Cells.Drawing.ChartShape chartShape;

    protected ChartShapeWrapper(Aspose.Cells.Drawing.ChartShape chartShape)
    {
        this.chartShape = chartShape;
    }

    protected ChartShapeWrapper(ShapeTextEditor source, Aspose.Cells.Drawing.ChartShape chartShape)
        : base(source)
    {
        this.chartShape = chartShape;
    }

    /// <summary>
    /// The mapper works on the general Shape type, so the result is cast back and must be a
    /// ChartShape or the cast throws.
    /// </summary>
    protected Aspose.Cells.Drawing.ChartShape ResolveShape(IShapeMapper mapper)
    {
        return (Aspose.Cells.Drawing.ChartShape)mapper.MapShape((Aspose.Cells.Drawing.Shape)chartShape);
    }

    internal Aspose.Cells.Drawing.ChartShape ChartShape()
    {
        return chartShape;
    }

    [SpecialName]
    internal override Aspose.Cells.Worksheet GetWorksheet()
    {
        return chartShape.Chart.Worksheet;
    }

    [SpecialName]
    protected override Aspose.Cells.Drawing.Shape GetShape()
    {
        return chartShape;
    }
}
