/*
 * Routes element names to handlers: two names build a header or footer, two go to
 * ContainerLoader.bcwv, one goes to the content writer, and any other name is ignored.
 * LinkHeaderFooter creates a HeaderFooter for the current section and fills it between
 * builder.davz(true) and davz(false). It then passes the section and the new node to builder.davz.
 */
using ZenbeMex.Tables;
using System.Diagnostics.CodeAnalysis;
using ZenbeMex;

#pragma warning disable 1591

internal sealed class NodeVisitorBase : NodeHandlerBase
{
    [ZenbeMex.XAttr.xzi]
    private ContentWriter contentWriter;
    public NodeVisitorBase()
    {
    }
    protected override void ProcessNode(string elementName, DocumentBuilder3 builder, PageSetup2 pageSetup, bool flag1, bool flag2)
    {
        if (elementName == StringTable.cgza(1247379936) || elementName == StringTable.cgza(1247379934))
        {
            LinkHeaderFooter(builder);
            return;
        }
        if (elementName == StringTable.cgza(1247651198) || elementName == StringTable.cgza(1247651181))
        {
            ContainerLoader.bcwv(builder, elementName, (BorderStyleTarget)pageSetup);
            return;
        }
        // contentWriter has to be set through SetContentWriter before this name arrives, or the
        // call throws NullReferenceException.
        if (elementName == StringTable.cgza(1247786753))
        {
            contentWriter.ajni(pageSetup, builder);
        }
    }
    internal void SetContentWriter(ContentWriter writer)
    {
        contentWriter = writer;
    }
    internal static void LinkHeaderFooter(DocumentBuilder3 builder)
    {
        // When dawz() holds, only dame() is called on the reader and no HeaderFooter is created.
        if (builder.dawz())
        {
            builder.abfq().dame();
            return;
        }
        ZenbeMex.HeaderFooter headerFooter;
        ZenbeMex.Section section;
        // A current node that is not a Paragraph has to be a Body, otherwise the cast throws.
        ZenbeMex.Paragraph paragraph = (object)builder.dawm() as ZenbeMex.Paragraph;
        section = (paragraph != null ? (ZenbeMex.Body)paragraph.ParentStory : (ZenbeMex.Body)builder.dawm()).ParentSection;
        TokenReader3 reader = builder.abfq();
        ZenbeMex.HeaderFooterType headerFooterType;
        // The flag is true only for the first name tested in ProcessNode, since the same string is
        // compared here.
        bool isHeader = reader.aavj() == StringTable.cgza(1247379936);
        headerFooterType = FootnoteRuleMapper.ParseHeaderFooterType(reader.aaux(StringTable.cgza(1247136171), string.Empty), isHeader);
        headerFooter = new ZenbeMex.HeaderFooter(section.Document, headerFooterType);
        builder.davz(true);
        ServiceLocator2.GetFontCache().cmyq(builder, (ZenbeMex.CompositeNode)headerFooter);
        // Marked as linked only when nothing was added to it and the section already has an entry
        // of this type.
        bool isLinked = !headerFooter.HasChildNodes && section.HeadersFooters[headerFooterType] != null;
        headerFooter.IsLinkedToPrevious = isLinked;
        builder.davz(false);
        builder.davz(section, headerFooter);
    }
}
#pragma warning restore 1591
