/*
 * Reads the child nodes of an Element. Each altChunk becomes an element tree that is pushed onto
 * the document's alt-chunk stack, and any other element or attribute is reported as an
 * unexpected-content warning. WalkNodes opens the reader, ReadPeekedAltChunk collects an
 * altChunk's id and its customXmlPr child, and ParseCustomXmlPr fills in the kind and name. The
 * context is popped only when a reader was opened.
 */
using ZenbeMex;

internal static class ContentWalker
{
    internal static void WalkNodes(DocumentLoader5 context)
    {
        TokenReader3 reader = context.OpenPartContext(context.GetListContext().GetPart());
        if (reader == null)
            return;

        context.GetBuilder().SetCleanScope(true);

        while (reader.ReadSingleContentNode("Element"))
        {
            if (reader.GetLocalName() == "altChunk")
            {
                ReadPeekedAltChunk(context);
            }
            else
            {
                RemoveNextBuiltInContent(reader);
                // Skip moves past the unexpected element together with all of its children, so its
                // content is not walked.
                reader.Skip();
            }
        }

        context.PopContext();
    }

    private static void ReadPeekedAltChunk(DocumentLoader5 context)
    {
        TokenReader3 reader = context.CurrentContext();

        OoxmlElementTree contentElementTree = new OoxmlElementTree();
        // Attributes must be read before the children.
        while (reader.MoveToNextAttribute())
        {
            if (reader.GetLocalName() == "id")
                contentElementTree.SetId(reader.GetValue());
            else
                RemoveNextBuiltInContent(reader);
        }
        // This returns the reader from the last attribute to the altChunk element, so that its
        // child nodes can be read next.
        reader.MoveToElement();

        while (reader.ReadSingleContentNode("altChunk"))
        {
            if (reader.GetLocalName() == "customXmlPr")
            {
                ParseCustomXmlPr(contentElementTree, reader);
            }
            else
            {
                RemoveNextBuiltInContent(reader);
                reader.Skip();
            }
        }
        // The tree is pushed even when no id or customXmlPr was found, leaving those values unset.
        context.GetDocument().GetAltChunkStack().Push(contentElementTree);
    }

    private static void ParseCustomXmlPr(OoxmlElementTree contentElementTree, TokenReader3 reader)
    {
        while (reader.MoveToNextAttribute())
        {
            string attrName = reader.GetLocalName();
            // The type text is mapped to a component kind through EnumTextMaps.
            if (attrName == "type")
                contentElementTree.SetKind(EnumTextMaps.ParseComponentKind(reader.GetValue()));
            else if (attrName == "name")
                contentElementTree.SetName(reader.GetValue());
            else
                RemoveNextBuiltInContent(reader);
        }
    }

    private static void RemoveNextBuiltInContent(TokenReader3 reader)
    {
        reader.Warning(WarningType.UnexpectedContent, WarningSource.Docx, string.Format("Unexpected content '{0}'.", reader.GetLocalName()));
    }
}
