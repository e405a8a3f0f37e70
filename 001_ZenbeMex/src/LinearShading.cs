/*
 * Writes a shading object. WriteShadingBody emits an outer block with two fixed entries and the
 * matrix when present, then a nested block carrying the value 2, a pair of true flags, the color
 * space, the start and end points and the function. WriteResources forwards the render context to
 * the function's dibz, and GetFillColor returns the matrix.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class LinearShading : ElementBase3, IDescribable
{
    private readonly AffineMatrix matrix;

    private readonly string sourceName;

    private readonly BinnedRangeLayout function;

    private readonly PointF startPoint;

    private readonly PointF endPoint;

    private readonly ColorConverterBase colorSpace;

    public LinearShading(ExportContext6 owner, BinnedRangeLayout function, PointF startPoint, PointF endPoint, ColorConverterBase colorSpace, AffineMatrix matrix, string sourceName)
        : base(owner)
    {
        this.function = function;
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.colorSpace = colorSpace;
        this.matrix = matrix;
        this.sourceName = sourceName;
    }

    protected override void WriteShadingBody(ElementWriter2 output)
    {
        // The ayfw and ayfx calls pair up, two opens and two closes, so entries after the second
        // ayfw land in an inner block that ends before the outer one.
        output.ayfw();
        output.ayfz(StringTable.cgza(1247094334), StringTable.cgza(1247092707));
        output.ayfz(StringTable.cgza(1247091759), 2);
        // The matrix entry is written only when a matrix was given; the valueless key that follows
        // directly precedes the inner block.
        if (GetFillColor() != null)
        {
            output.ayfz(StringTable.cgza(1247092371), GetFillColor());
        }

        output.ayfz(StringTable.cgza(1247091740));
        output.ayfw();
        output.ayfz(StringTable.cgza(1247091725), 2);
        output.ayfz(StringTable.cgza(1247089650), new bool[] { true, true });
        output.ayfz(StringTable.cgza(1247089644), colorSpace.audu());
        // Points go out as one flat array in start-x, start-y, end-x, end-y order.
        output.ayfz(StringTable.cgza(1247089618), new float[] { startPoint.X, startPoint.Y, endPoint.X, endPoint.Y });
        output.ayfz(StringTable.cgza(1247089612), function);
        output.ayfx();
        output.ayfx();
    }

    protected override void WriteResources(RenderContext3 context)
    {
        function.dibz(context);
    }

    public AffineMatrix GetFillColor()
    {
        return matrix;
    }

    public string GetSourceName()
    {
        return sourceName;
    }
}
