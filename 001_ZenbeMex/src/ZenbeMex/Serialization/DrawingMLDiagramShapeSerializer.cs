/*
 * Serialize opens a root element, writes three attributes whose values come from bUb.N with the
 * Word 2010 flag, then writes the shape tree and closes the root. serializeShapeContent writes an
 * element for one shape and walks its children, sending plain shapes to serializeShape and
 * recursing for groups. Every method writes through the single writer taken from the context, so
 * each open must pair with its close in call order.
 */
using ZenbeMex.Drawing;

namespace ZenbeMex.Serialization
{
    /// <summary>
    /// Writes the drawing of a diagram shape as XML.
    /// </summary>
    internal static class DrawingMLDiagramShapeSerializer
    {
        internal static void Serialize(ShapeBase shape, tUR context)
        {
            VCk writer = context.a3();
            bool isWord2010Flavor = context.cURiFB() == cCb.Word2010;

            writer.jpiFd(YFP.O(-746335243));
            writer.O(YFP.O(-746337223), bUb.N(BUb.DrawingMLDiagram, isWord2010Flavor));
            writer.O(YFP.O(-746335257), bUb.N(BUb.DrawingMLDiagram2008, isWord2010Flavor));
            writer.O(YFP.O(-746339216), bUb.N(BUb.DrawingMLMain, isWord2010Flavor));
            serializeShapeContent(YFP.O(-746335273), shape, context);
            writer.jpiFm();
        }

        private static void serializeShape(WU4 shapeData, tUR context)
        {
            VCk writer = context.a3();

            writer.jpiFv(YFP.O(-746335296));
            writer.O(YFP.O(-746345069), ET.P(shapeData.H()));
            CUN.d(YFP.O(-746335307), shapeData, context);
            GUN.v(YFP.O(-746335307), shapeData, context);
            ZUN.v(YFP.O(-746335307), shapeData.BHiFn(), context);
            // The two nested writes run only when n() is non-null.
            if (shapeData.n() != null)
            {
                tUV.v(YFP.O(-746335297), shapeData.n().u(), context);
                BUV.v(YFP.O(-746335320), shapeData.n().B(), context);
            }
            writer.jpiFc(YFP.O(-746335296));
        }

        private static void serializeShapeContent(string localName, ShapeBase shape, tUR context)
        {
            VCk writer = context.a3();

            writer.jpiFv(localName);
            CUN.d(YFP.O(-746335307), shape.jm(), context);
            // The cast throws InvalidCastException if jm() of the shape passed in is not an rU4.
            qUN.t(YFP.O(-746335307), (rU4)shape.jm(), context);
            foreach (ShapeBase child in shape.GetChildNodes(NodeType.Any, false))
            {
                // Children of any kind other than Shape or GroupShape write nothing.
                switch (child.jm().D1iFY())
                {
                    case EU4.Shape:
                        serializeShape((WU4)child.jm(), context);
                        break;
                    case EU4.GroupShape:
                        serializeShapeContent(YFP.O(-746335335), child, context);
                        break;
                }
            }

            // Closing with the same localName keeps root and group elements balanced.
            writer.jpiFc(localName);
        }
    }

}
