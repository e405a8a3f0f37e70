/*
 * Builds a rectangle drawing object painted with a shading. CreateFromShape derives a
 * LinearShading from a FramedShape and CreateFromRectangle a kuu from a GradientFill; both pass
 * the shading to a private constructor, set the bounds with bdnv and write them out. The
 * constructor keeps the shading and hands it to csam().cnyv, and WriteExtras later lets it write
 * its own output after the base output.
 */
using System.Drawing;

internal sealed class RectangleObject : fai
{
    private readonly ElementBase3 shading;

    private RectangleObject(ExportContext6 context, LinearShading linear)
        : base(context)
    {
        shading = linear;
        csam().cnyv((IDescribable)linear);
    }

    private RectangleObject(ExportContext6 context, kuu gradient)
        : base(context)
    {
        shading = gradient;
        csam().cnyv((IDescribable)gradient);
    }

    internal static RectangleObject CreateFromShape(ExportContext6 context, FramedShape shape, RectangleF bounds)
    {
        LinearShading linear = CreateShading(context, shape);
        RectangleObject rectangle = new RectangleObject(context, linear);
        // Bounds must be set before WriteBounds, which reads them back through bdnv().
        rectangle.bdnv(bounds);
        WriteBounds(rectangle);
        return rectangle;
    }

    internal static RectangleObject CreateFromRectangle(ExportContext6 context, GradientFill fill, RectangleF bounds)
    {
        kuu gradient = CreateShading(context, fill);
        RectangleObject rectangle = new RectangleObject(context, gradient);
        rectangle.bdnv(bounds);
        WriteBounds(rectangle);
        return rectangle;
    }

    /// <summary>
    /// Between the dzkh and dzkg calls, writes Left, Top, Width and Height in that order, each
    /// followed by an argument-less ayfz call. The StringTable entry passed second to dzkh is the
    /// same one both CreateShading overloads pass last.
    /// </summary>
    private static void WriteBounds(RectangleObject rectangle)
    {
        rectangle.csal().dzkh(StringTable.cgza(1247092525), StringTable.cgza(1247092491));
        rectangle.csal().ayfz(rectangle.bdnv().Left);
        rectangle.csal().ayfz();
        rectangle.csal().ayfz(rectangle.bdnv().Top);
        rectangle.csal().ayfz();
        rectangle.csal().ayfz(rectangle.bdnv().Width);
        rectangle.csal().ayfz();
        rectangle.csal().ayfz(rectangle.bdnv().Height);
        rectangle.csal().ayfz();
        rectangle.csal().dzkg(StringTable.cgza(1247092481));
    }

    private static LinearShading CreateShading(ExportContext6 context, FramedShape shape)
    {
        return new LinearShading(context, SequenceWriter.CreateLinked(context, shape), vpx.epks(shape), vpx.epkt(shape), ColorConverterBase.dbfl(), shape.ecdp(), StringTable.cgza(1247092491));
    }

    private static kuu CreateShading(ExportContext6 context, GradientFill fill)
    {
        // Argument order is end offset, start scale, start offset, end scale.
        return new kuu(context, SequenceWriter.CreateLinked(context, fill), fill.GetEndOffset().bxfa(), fill.GetStartScale().dhgz(), fill.GetStartOffset().bxfa(), fill.GetEndScale().dhgz(), ColorConverterBase.dbfl(), fill.ecdp(), StringTable.cgza(1247092491));
    }

    /// <summary>
    /// Base output comes first; the fixed entries follow between the ayfw and ayfx calls.
    /// </summary>
    internal override void WriteBody(ElementWriter2 writer)
    {
        base.WriteBody(writer);
        writer.ayfz(StringTable.cgza(1247092477));
        writer.ayfw();
        writer.ayfz(StringTable.cgza(1247092456), StringTable.cgza(1247090717));
        writer.ayfz(StringTable.cgza(1247094308), StringTable.cgza(1247092454));
        writer.ayfx();
    }

    /// <summary>
    /// Base extras are written first, then the stored shading's own through dibz.
    /// </summary>
    protected override void WriteExtras(RenderContext3 context)
    {
        base.WriteExtras(context);
        shading.dibz(context);
    }
}
