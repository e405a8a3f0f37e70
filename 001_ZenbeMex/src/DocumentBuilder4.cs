/*
 * Builds body content into the writer's document. It finds or creates a Body to write into, then
 * reads child elements from the writer's reader until the enclosing element ends. It hands the
 * collected content to ElementHandler2 and finally calls dzap for Body and then for Section.
 */
using ZenbeMex;

internal static class DocumentBuilder4
{
    internal static void BuildDocument(DocumentWriter3 writer)
    {
        Document documentBase = (Document)writer.akhs();
        // Searches the descendants of the current node for the first Body; when there is none, a
        // new Section and a new Body are created instead.
        CompositeNode insertionNode = (CompositeNode)writer.dzba().GetChild(NodeType.Body, 0, true);
        if (insertionNode == null)
        {
            writer.dzap((CompositeNode)new Section(documentBase));
            writer.dzap((CompositeNode)new Body(documentBase));
        }
        else
            writer.dzar(insertionNode);

        ElementHandler2 builder = new ElementHandler2(writer.akhs(), writer.dzbi());
        ReadBodyElements(writer, builder);

        builder.embc(writer.akhr().GetStream(), true);

        writer.dzap(NodeType.Body);
        writer.dzap(NodeType.Section);
    }

    private static void ReadBodyElements(DocumentWriter3 writer, ElementHandler2 actualBuilder)
    {
        ReaderBase2 plugin = writer.akhr();
        plugin.MoveToElement();
        string name = plugin.GetLocalName();

        // Loops while bcub reports more content inside the element whose name was taken before the
        // loop.
        while (plugin.bcub(name))
        {
            if (plugin.GetLocalName() == StringTable2.Lookup(-2076357972))
            {
                Body oldBody = (Body)writer.dzba();
                writer.dzap(oldBody);
                writer.dzaq(true);
            }
            else
            {
                NodeListener.bvno().dlgu(writer, actualBuilder);
            }
        }

        ((Body) writer.dzba()).ParentSection.fifx(writer.dyyz.bfvw() > 0 ? writer.dyyz : writer.dzbo());
    }
}
