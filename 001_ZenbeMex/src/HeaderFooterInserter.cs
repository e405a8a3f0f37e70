/*
 * Reads one header or footer element. It collects the type and relationship id attributes and
 * builds a HeaderFooter of the parsed type. When the relationship id opens a part context, it
 * processes that part into the HeaderFooter and attaches the result to the enclosing section;
 * otherwise it only records a warning.
 */
using ZenbeMex;

internal static class HeaderFooterInserter
{
    internal static void ReadHeaderFooter(DocumentBuilder3 builder)
    {
        DocumentLoader5 loader = (DocumentLoader5)builder;
        TokenReader3 reader = loader.CurrentContext();
        string typeName = null, relationshipId = null;
        // The element name is read before the attribute loop advances the reader; it decides,
        // together with the type attribute, which HeaderFooterType is parsed.
        bool isHeader = reader.aavj() == StringTable.cgza(1247652152);
        while (reader.aavb())
        {
            string attributeName = reader.aavj();
            if (attributeName == StringTable.cgza(1247136171))
                typeName = reader.aavm();
            else if (attributeName == StringTable.cgza(1247139446))
                relationshipId = reader.aavm();
        }
        HeaderFooterType headerFooterType = FootnoteRuleMapper.ParseHeaderFooterType(typeName, isHeader);
        HeaderFooter headerFooter = new HeaderFooter(loader.abfp(), headerFooterType);
        if (loader.PushPartContext(relationshipId) != null)
        {
            loader.davz(true);
            ServiceLocator.GetStateTracker().cmyq(loader, headerFooter);
            // Cleared after the part is processed and before the header or footer is attached.
            headerFooter.IsLinkedToPrevious = false;
            loader.davz(false);
            loader.PopContext();
            // The section is looked up only after PopContext, from the loader's current node at
            // that point.
            Section section = (Section)loader.dawm().GetAncestor(NodeType.Section);
            loader.davz(section, headerFooter);
        }
        else
            loader.davz(WarningType.UnexpectedContent, WarningSource.Docx, StringTable.cgza(1247652130));
    }
}
