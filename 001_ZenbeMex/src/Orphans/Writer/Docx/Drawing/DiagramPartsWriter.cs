/*
 * Writes a diagram drawing as separate package parts. Write wraps its output between writer.jpiFv
 * and writer.jpiFc using the same key. It creates the data, layout, style and colors parts, each
 * through CreatePartWriter and a type-specific serializer, and passes the four returned
 * relationship ids to writer.O. WriteDataPart creates the drawing part before the data part
 * because the data serializer takes its id; the drawing part is skipped when there is no shape.
 */
namespace Orphans.Writer.Docx.Drawing;
internal static class DiagramPartsWriter
{
    internal static void Write(D1 drawing, tUR context)
    {
        VCk writer = context.a3();
        // Every method recomputes this flag from the context and passes it to each namespace and
        // relationship-type lookup.
        bool isStrict = context.cURiFB() == cCb.Strict;
        writer.jpiFv(YFP.O(-746335829));
        writer.O(YFP.O(-746337223), bUb.N(BUb.DrawingMLDiagram, isStrict));
        writer.O(YFP.O(-746337332), bUb.N(BUb.Relationships, isStrict));
        // The cast goes through object, so it compiles whatever the relation between D1 and QUr,
        // and it throws InvalidCastException at run time if drawing is not a QUr.
        QUr diagram = (QUr)(object)drawing;
        string dataId = WriteDataPart(diagram.O(), context);
        string layoutId = WriteLayoutPart(diagram.b(), context);
        string styleId = WriteStylePart(diagram.g(), context);
        string colorsId = WriteColorsPart(diagram.N(), context);
        writer.O(YFP.O(-746335868), dataId);
        writer.O(YFP.O(-746335857), layoutId);
        writer.O(YFP.O(-746335886), styleId);
        writer.O(YFP.O(-746335899), colorsId);
        writer.jpiFc(YFP.O(-746335829));
    }

    private static string WriteDataPart(HUr data, tUR context)
    {
        // The drawing part is written before the data part's writer exists so that its
        // relationship id can be handed to QUN.d. That id is null when data.N() returns null.
        string drawingId = WriteDrawingPart(data.N(), context);
        bool isStrict = context.cURiFB() == cCb.Strict;
        VCk writer = CreatePartWriter(context, OUb.b(mUb.DiagramData, isStrict), YFP.O(-746335896), YFP.O(-746335970), out var relationshipId);
        // Every part method repeats this same sequence around its own writer: context.s3, then the
        // serializer, then context.Q.
        context.s3(writer);
        QUN.d(data, drawingId, context);
        context.Q();
        return relationshipId;
    }

    private static string WriteDrawingPart(ZenbeMex.Drawing.ShapeBase shape, tUR context)
    {
        if (shape == null)
        {
            return null;
        }

        bool isStrict = context.cURiFB() == cCb.Strict;
        VCk writer = CreatePartWriter(context, OUb.b(mUb.DiagramDrawing, isStrict), YFP.O(-746334465), YFP.O(-746334532), out var relationshipId);
        context.s3(writer);
        aUN.d(shape, context);
        context.Q();
        return relationshipId;
    }

    private static string WriteLayoutPart(wUr layout, tUR context)
    {
        bool isStrict = context.cURiFB() == cCb.Strict;
        VCk writer = CreatePartWriter(context, OUb.b(mUb.DiagramLayout, isStrict), YFP.O(-746334568), YFP.O(-746334648), out var relationshipId);
        context.s3(writer);
        HUN.d(layout, context);
        context.Q();
        return relationshipId;
    }

    private static string WriteStylePart(zUr style, tUR context)
    {
        bool isStrict = context.cURiFB() == cCb.Strict;
        VCk writer = CreatePartWriter(context, OUb.b(mUb.DiagramStyle, isStrict), YFP.O(-746334677), YFP.O(-746334246), out var relationshipId);
        context.s3(writer);
        wUN.d(style, context);
        context.Q();
        return relationshipId;
    }

    private static string WriteColorsPart(aUr colors, tUR context)
    {
        bool isStrict = context.cURiFB() == cCb.Strict;
        VCk writer = CreatePartWriter(context, OUb.b(mUb.DiagramColors, isStrict), YFP.O(-746334303), YFP.O(-746334383), out var relationshipId);
        context.s3(writer);
        iUN.d(colors, context);
        context.Q();
        return relationshipId;
    }

    private static VCk CreatePartWriter(tUR context, string relationshipType, string contentType, string partNameFormat, out string relationshipId)
    {
        // string.Format substitutes the index from context.F3 for any {0} in the part name format;
        // e.g. an index of 2 turns "{0}" into "2".
        int index = context.F3(relationshipType);
        string localNamePrefix = string.Format(partNameFormat, index);
        // The relationship id comes back through y3's out parameter and travels up to Write, which
        // passes it to writer.O.
        return context.y3(context.a3().L(), localNamePrefix, contentType, relationshipType, out relationshipId);
    }
}
