/*
 * Reads a header or footer reference element. It collects the type and relationship id attributes
 * and builds a HeaderFooter, then reads its content with the context's Pa flag set. Finally it
 * attaches the header or footer to the section that owns the current body.
 */
using ZenbeMex;

internal static class MEa
{
    internal static void a(BEa context)
    {
        DEa documentContext = (DEa)context;
        Mua reader = documentContext.AEa1RIb();
        string headerType = null;
        string relationshipId = null;
        // The element name is checked before the attribute loop, because inside that loop z()
        // returns attribute names.
        bool isFirst = reader.z() == iEb.i(-613296648);
        while (((Lua)reader).r())
        {
            string attributeName = reader.z();
            if (attributeName == iEb.i(-612944724))
            {
                headerType = ((Lua)reader).B();
            }
            else if (attributeName == iEb.i(-612939285))
            {
                relationshipId = ((Lua)reader).B();
            }
        }
        HeaderFooterType headerFooterType = PXa.e(headerType, isFirst);
        ZenbeMex.HeaderFooter headerFooter = new ZenbeMex.HeaderFooter(documentContext.AEa1RIa(), headerFooterType);
        documentContext.R(relationshipId);
        documentContext.Pa(true);
        cFa.D().oFa1RIa(documentContext, headerFooter);
        // Linking to the previous section is cleared only after the content has been read.
        headerFooter.IsLinkedToPrevious = false;
        documentContext.Pa(false);
        documentContext.DEa1RIU();
        ZenbeMex.Paragraph paragraph = documentContext.Oa() as ZenbeMex.Paragraph;
        // If the current node is not a paragraph, it is cast directly, so it must be a Body, or an
        // InvalidCastException is thrown.
        ZenbeMex.Body body = paragraph != null ? (ZenbeMex.Body)paragraph.ParentStory : (ZenbeMex.Body)documentContext.Oa();
        ZenbeMex.Section parentSection = body.ParentSection;
        documentContext.va(parentSection, headerFooter);
    }
}
