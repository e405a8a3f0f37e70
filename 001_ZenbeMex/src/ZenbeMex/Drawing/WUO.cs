namespace ZenbeMex.Drawing;

internal static class WUO
{
    /// <summary>
    /// Writes the document's background shape, unless Shape.L rejects it, inside an element that
    /// also carries a color attribute. The color is the shape's property 385, or cm().jUmiFv() when
    /// that property is null. If the shape has a U4() shape and the format is cCb.h, both shapes
    /// are written in two sibling branches of a wrapper. Otherwise only the shape itself is
    /// written. VML shapes go through sCo.v and others through lUN.d then lUN.v.
    /// </summary>
    internal static void d(tUR context)
    {
        ZenbeMex.Drawing.Shape backgroundShape = context.dURiFB().d.BackgroundShape;
        if (!ZenbeMex.Drawing.Shape.L(backgroundShape))
        {
            return;
        }

        VCk writer = context.a3();
        writer.jpiFv(YFP.O(-746453876));
        ue color = (ue)backgroundShape.N3(385);
        if (color == null)
        {
            color = backgroundShape.cm().jUmiFv();
        }

        writer.jpiFY(YFP.O(-746453889), VCk.r(color));
        if (backgroundShape.U4() != null && context.cURiFB() == cCb.h)
        {
            WriteWithFallback(backgroundShape, context);
        }
        else
        {
            WriteShape(backgroundShape, context);
        }

        writer.jpiFO();
    }

    private static void WriteWithFallback(ZenbeMex.Drawing.Shape shape, tUR context)
    {
        VCk writer = context.a3();
        writer.jpiFv(YFP.O(-746339279));
        writer.jpiFv(YFP.O(-746339302));
        // The attribute from tUR.B3 is written on the first branch before that branch's shape
        // content.
        writer.O(YFP.O(-746339318), tUR.B3(shape));
        WriteShape(shape, context);
        writer.jpiFc(YFP.O(-746339302));
        writer.jpiFv(YFP.O(-746338849));
        // The second branch holds the U4() shape, written the same way as the primary one.
        WriteShape(shape.U4(), context);
        writer.jpiFc(YFP.O(-746338849));
        writer.jpiFc(YFP.O(-746339279));
    }

    private static void WriteShape(ShapeBase shape, tUR context)
    {
        VCk writer = context.a3();
        if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
        {
            sCo.v(shape, true, writer, context);
            // After sCo.v the VML path also calls jpiFO; the other path relies on lUN.d and lUN.v
            // alone.
            writer.jpiFO();
        }
        else
        {
            lUN.d(shape, context);
            lUN.v(shape, context);
        }
    }
}
