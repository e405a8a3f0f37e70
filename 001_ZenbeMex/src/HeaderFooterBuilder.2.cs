/*
 * Builds a header or footer node from the element the reader is positioned on. The element's local
 * name selects footer or header, and its attributes supply the type and a relationship id. The
 * node is filled and attached to the enclosing section only when the relationship id resolves;
 * otherwise a warning is raised.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;
using Drawing = System.Drawing;

internal static class HeaderFooterBuilder
{
    internal static void AddHeaderFooter(DocumentWriter3 frame)
    {
        // The cast throws InvalidCastException when the frame is not a ReaderContext.
        ReaderContext context = (ReaderContext)frame;
        ReaderBase2 reader = context.akhr();
        HeaderFooter headerFooter;
        string typeValue, relationshipId;
        bool isFooter = reader.GetLocalName() == StringTable2.Lookup(-2076403860);
        typeValue = null;
        relationshipId = null;

        // Attributes are matched by local name, and any name that matches neither comparison is
        // ignored. An attribute that is absent leaves its value null.
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076907344))
            {
                typeValue = reader.GetValue();
                continue;
            }
            if (name == StringTable2.Lookup(-2076903949))
            {
                relationshipId = reader.GetValue();
                continue;
            }
        }

        var headerFooterType = DocumentEnumMapper.ParseHeaderFooterType(typeValue, isFooter);

        headerFooter = new HeaderFooter(context.akhs(), headerFooterType);

        if (context.akia(relationshipId) != null)
        {
            // The dzap(true) and dzap(false) calls bracket the content write, and the node is
            // marked as not linked to the previous one before the flag is cleared.
            context.dzap(true);
            BlockWriterFactory.azpy().cear((DocumentWriter3)context, (CompositeNode)headerFooter);
            headerFooter.IsLinkedToPrevious = false;
            context.dzap(false);
            context.akic();
            Section section = (Section)context.dzba().GetAncestor(NodeType.Section);
            context.dzap(section, headerFooter);
        }
        else context.dzap(WarningType.UnexpectedContent, WarningSource.Docx, StringTable2.Lookup(-2076403818));
    }
}
