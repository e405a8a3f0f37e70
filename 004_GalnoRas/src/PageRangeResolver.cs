using System;
using System.Collections;
using ZenbeMex;
using ZenbeMex.Layout;

/// <summary>
/// Provides access to page layout information of document nodes.
/// </summary>
internal sealed class PageRangeResolver
{
    private readonly LayoutCollector m_collector;
    private readonly Hashtable m_startPageIndexCache = new Hashtable();
    private readonly Hashtable m_endPageIndexCache = new Hashtable();
    private Hashtable m_pageRangesByCandA;

    /// <summary>
    /// Constructs an instance of the PageRangeResolver.
    /// </summary>
    public PageRangeResolver(LayoutCollector collector)
    {
        this.m_collector = collector;
    }

    /// <summary>
    /// Retrieves the index of the page that the specified node starts on.
    /// </summary>
    public int GetStartPage(Node node)
    {
        if (this.m_startPageIndexCache.ContainsKey(node))
            return (int)this.m_startPageIndexCache[node];
        return this.m_collector.GetStartPageIndex(node);
    }

    /// <summary>
    /// Retrieves the index of the page that the specified node ends on.
    /// </summary>
    public int GetEndPage(Node node)
    {
        if (this.m_endPageIndexCache.ContainsKey(node))
            return (int) this.m_endPageIndexCache[node];
        return this.m_collector.GetEndPageIndex(node);
    }

    /// <summary>
    /// Retrieves the count of pages that the specified node spans.
    /// </summary>
    public int GetPageSpan(Node node)
    {
        return this.GetEndPage(node) - this.GetStartPage(node) + 1;
    }
    
    public ArrayList GetNodesOnPages(int startPage, int endPage, NodeType type)
    {
        if (startPage < 1 || startPage > this.Document().PageCount)
            throw new ArgumentOutOfRangeException("startPage");
        if (endPage < 1 || endPage > this.Document().PageCount || endPage < startPage)
            throw new ArgumentOutOfRangeException("endPage");
        this.BuildPageMap();

        var result = new ArrayList();
        for (var i = startPage; i <= endPage; i++)
        {
            if (m_pageRangesByCandA.ContainsKey(i))
                foreach (Node node in (ArrayList) m_pageRangesByCandA[i])
                {
                    if (node.ParentNode == null) continue;
                    if (type != NodeType.Any && node.NodeType != type) continue;
                    if (!result.Contains(node))
                        result.Add(node);

                }
        }
        return result;
    }

    public void CollectNodePages()
    {
        ZenbeMex.Document doc = this.Document();

        doc.Accept(new ParagraphSpacingVisitor(this));
    }

    /// <summary>
    /// Internal document being used by this instance of the PageRangeResolver.
    /// </summary>
    public ZenbeMex.Document Document()
    {
        return this.m_collector.Document;
    }

    internal void SetPageRange(Node startNode, int startPageIndex, int endPageIndex)
    {
        if (startPageIndex > 0)
        {
            this.m_startPageIndexCache[startNode] = startPageIndex;
        }

        if (endPageIndex > 0)
        {
            this.m_endPageIndexCache[startNode] = endPageIndex;
        }
    }

    /// <summary>
    /// Builds a list of node indexes by page numbers. A node is included on a page even if part of the node 
    /// is rendered on that page. A node is included in the list only once even if it continues onto the
    /// next page.
    /// A key is a page number and value is a list of nodes rendered on that page.
    /// </summary>
    private void BuildPageMap()
    {
        if (this.m_pageRangesByCandA != null)
            return;
        this.m_pageRangesByCandA = new Hashtable();
        foreach (Node node1 in this.Document().GetChildNodes(NodeType.Any, true))
        {
            Node node = node1;
            if (IsInHeaderFooter(node))
                continue;
            int startPageIndex = this.GetStartPage(node);
            int endPageIndex = this.GetEndPage(node);
            for (int index = startPageIndex; index <= endPageIndex; ++index)
            {
                if (!this.m_pageRangesByCandA.ContainsKey(index))
                    this.m_pageRangesByCandA.Add(index, new ArrayList());
                ((ArrayList) this.m_pageRangesByCandA[index]).Add(node);
            }
        }
    }

    private static bool IsInHeaderFooter(Node node)
    {
        if (node.NodeType == NodeType.HeaderFooter)
            return true;
        return node.GetAncestor(NodeType.HeaderFooter) != null;
    }
}
