/*
 * Writes a shape as an outer element and stores the shape body in a separate related part. The
 * element name, the namespace and relationship kinds and the part naming all depend on whether the
 * shape's kind equals g7.n. The context's mode decides between association and non-association
 * variants. The part name is formatted from an index that the context returns for the relationship
 * type.
 */
using ZenbeMex.Drawing;

internal static class Cxa
{
    internal static void a(ShapeBase shape, IFa context)
    {
        rYa writer = context.Ga();
        bool isAssociation = context.HFa1RIe() == pbb.Association;
        bool isSpecialKind = shape.yd().k31RIm() == g7.n;
        string elementName = isSpecialKind ? iEb.i(-613124309) : iEb.i(-612978583);
        writer.vJ1RIb(elementName + iEb.i(-613355694));
        writer.i(iEb.i(-613140249) + elementName, Iva.m((Hva)(isSpecialKind ? 28 : 9), isAssociation));
        writer.i(iEb.i(-613358899), Iva.m(Hva.Relationships, isAssociation));
        string relationshipType = Kva.g((Jva)(isSpecialKind ? 55 : 23), isAssociation);
        int partIndex = context.va(relationshipType);
        string partName = string.Format(iEb.i(-613355711), isSpecialKind ? iEb.i(-613355857) : iEb.i(-613063922), partIndex);
        string relationshipId;
        // ya creates the part and hands back its relationship id, which is written onto the outer
        // element before the body is produced.
        rYa partWriter = context.ya(context.Ga().F(), partName, isSpecialKind ? iEb.i(-613355819) : iEb.i(-613355875), relationshipType, out relationshipId);
        writer.i(iEb.i(-613359455), relationshipId);
        context.za(partWriter);
        // Axa.a runs between za(partWriter) and E(), and the closing tag goes through the writer
        // captured at the start.
        Axa.a(shape, context);
        context.E();
        writer.vJ1RIc(elementName + iEb.i(-613355694));
    }
}
