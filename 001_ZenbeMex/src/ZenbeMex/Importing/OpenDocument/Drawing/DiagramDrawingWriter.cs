/*
 * Writes a shape tree as nested elements through the context's writer. Write adds three values
 * that Iva.m builds from the inline flag, then hands the top shape to WriteGroup. WriteGroup walks
 * the direct children, sending each one either to WriteShape or back into itself.
 */
using ZenbeMex.Drawing;

namespace ZenbeMex.Importing.OpenDocument.Drawing;

internal static class DiagramDrawingWriter
{
    internal static void Write(ShapeBase shape, IFa context)
    {
        rYa writer = context.Ga();
        // This flag is the only input that varies the three Iva.m calls below.
        bool isInline = context.HFa1RIe() == pbb.InlineShape;
        writer.vJ1RIa(iEb.i(-613356802));
        writer.i(iEb.i(-613356374), Iva.m(Hva.DrawingMLDiagram, isInline));
        writer.i(iEb.i(-613356832), Iva.m(Hva.DrawingMLDiagram2008, isInline));
        writer.i(iEb.i(-613358240), Iva.m(Hva.DrawingMLMain, isInline));
        WriteGroup(iEb.i(-613356848), shape, context);
        writer.vJ1RIh();
    }

    private static void WriteShape(k7 shape, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(iEb.i(-613356861));
        writer.i(iEb.i(-613413853), bT.P(shape.E()));
        Xxa.a(iEb.i(-613356994), shape, context);
        bya.b(iEb.i(-613356994), shape, context);
        cya.b(iEb.i(-613356994), shape.z11RIe(), context);
        // The e() part is optional. When it is null, its two calls are skipped entirely.
        if (shape.e() != null)
        {
            gya.b(iEb.i(-613357016), shape.e().j(), context);
            hya.b(iEb.i(-613357029), shape.e().f(), context);
        }
        writer.vJ1RIc(iEb.i(-613356861));
    }

    private static void WriteGroup(string elementName, ShapeBase group, IFa context)
    {
        rYa writer = context.Ga();
        writer.vJ1RIb(elementName);
        Xxa.a(iEb.i(-613356994), group.yd(), context);
        Uxa.d(iEb.i(-613356994), (T6)group.yd(), context);
        foreach (Shape child in group.GetChildNodes(NodeType.Any, isDeep: false))
        {
            // Kinds other than g7.a and g7.d fall through the switch and produce no output.
            switch (child.yd().k31RIm())
            {
            case g7.a:
                WriteShape((k7)child.yd(), context);
                break;
            case g7.d:
                // Nested groups are written under a different element name than the root group
                // that Write passes in.
                WriteGroup(iEb.i(-613357046), child, context);
                break;
            }
        }
        writer.vJ1RIc(elementName);
    }
}
