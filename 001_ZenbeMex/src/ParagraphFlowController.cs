internal sealed partial class ParagraphFlowController
{
    /// <summary>
    /// The controller starts inactive, with the first-paragraph flag set and an empty position
    /// stack. The visited set built here replaces the one from the field initializer.
    /// </summary>
    internal ParagraphFlowController(fhe docLayout, FieldWriter2 docMdata, ZenbeMex.DocumentBuilder builder, DocumentContext2 layout, ScopeTracker bookmarksMgr, ParagraphFormat2 complexData, ile fieldInfos, nwq rps, bool isInCell)
    {
        m_docLayout = docLayout;
        m_docMdata = docMdata;
        m_builder = builder;
        m_layout = layout;
        m_bookmarksMgr = bookmarksMgr;
        m_complexData = complexData;
        m_fieldHelper = fieldInfos;
        SetActive(false);
        m_isInCell = isInCell;
        m_isFirstParagraph = true;
        m_paragraphsStack = new System.Collections.Generic.Stack<ZenbeMex.Paragraph>();
        m_visitedParagraphs = new IdSet<ZenbeMex.Paragraph>();
        m_rps = rps;
    }

    internal void EndSection()
    {
        // Nothing happens while inactive. When duwx reports an addition, the current paragraph is
        // marked and the first-paragraph flag resets. bimj runs in either case, and dafr(false)
        // follows only after an addition.
        if (IsActive())
        {
            bool needAdd = duwx();
            if (needAdd)
            {
                m_bookmarksMgr.Mark(m_builder.CurrentParagraph);
                m_isFirstParagraph = true;
            }

            m_docLayout.bimj();

            if (needAdd)
                m_rps.dafr(false);
        }
    }

    internal void StartSectionIfNeeded()
    {
        if (m_layout.adjj() || IsAfterHeadersFooters())
        {
            SetActive(true);
        }
    }

    internal void RecordParagraph()
    {
        // Recorded paragraphs count as handled. InsertParagraphIfNeeded then starts a new
        // paragraph when the builder sits on one, and NeedsParagraphBreak returns false for them.
        m_visitedParagraphs.eidy(m_builder.CurrentParagraph);
    }

    internal void InsertParagraphIfNeeded()
    {
        if (ContainsParagraph(m_builder.CurrentParagraph))
        {
            m_builder.InsertParagraph();
        }
    }

    internal bool ContainsParagraph(ZenbeMex.Paragraph paragraph)
    {
        return m_visitedParagraphs.eiea(paragraph);
    }

    internal void PushPosition(ZenbeMex.Node node)
    {
        // The saved paragraph is what PopPosition returns to. A pop with nothing saved is ignored,
        // so pushes and pops should pair.
        m_paragraphsStack.Push(m_builder.CurrentParagraph);
        m_builder.MoveTo(node);
    }

    internal void PopPosition()
    {
        if (m_paragraphsStack.Count > 0)
        {
            ZenbeMex.Paragraph lastPara = m_paragraphsStack.Pop();
            m_builder.MoveTo(lastPara);
        }
    }

    internal void InsertParagraphBeforeList()
    {
        // Both checks are false when m_fieldHelper or its cafr() is null, so no paragraph is
        // inserted then.
        if (IsAfterHeadersFooters() && !IsInsideHeadersFooters())
        {
            m_builder.InsertParagraph();
        }
    }

    internal void ApplyRunProperties(ParagraphFormat2 cellInfo, RunFormat rowProperties)
    {
        if (IsActive())
        {
            // A new paragraph starts unless the builder is at the start of a paragraph that is not
            // a list item. If a BookmarkEnd directly followed the old paragraph, the new paragraph
            // is passed to fhfv on the last node in the sibling chain after the current paragraph.
            // Both formats are then applied with fhli.
            if (!m_builder.IsAtStartOfParagraph || m_builder.CurrentParagraph.IsListItem)
            {
                bool isParagraphEnd = m_builder.CurrentParagraph.NextSibling != null && m_builder.CurrentParagraph.NextSibling.NodeType == ZenbeMex.NodeType.BookmarkEnd;
                m_builder.fdgq();
                ZenbeMex.Paragraph newPara = m_builder.InsertParagraph();
                if (isParagraphEnd)
                {
                    ZenbeMex.Node child = m_builder.CurrentParagraph.NextSibling;
                    while (child.NextSibling != null)
                        child = child.NextSibling;
                    child.fhfv(newPara);
                }
            }

            m_builder.CurrentParagraph.fhli(cellInfo);
            m_builder.CurrentParagraph.fhli(rowProperties);
        }
    }

    internal void InsertParagraph()
    {
        m_builder.InsertParagraph();
    }

    internal void StartListParagraph()
    {
        if (!IsActive() && m_layout.adju())
        {
            SetActive(true);
        }
    }

    internal void ResetState()
    {
    }

    internal bool NeedsParagraphBreak()
    {
        if (ContainsParagraph(m_builder.CurrentParagraph))
            return false;

        // The in-cell flag is consumed: it is read and cleared, so only the first call that gets
        // past the visited check can see true.
        var allowWriteComplexData = m_isInCell;
        m_isInCell = false;

        // A list item with adkb() equal to uuw.sh needs no break unless the in-cell flag was set.
        if (m_builder.CurrentParagraph.IsListItem && m_layout.adkb() == uuw.sh && !allowWriteComplexData)
            return false;

        if (m_builder.IsAtStartOfParagraph)
            return true;

        // GetChildNodes is not deep, so this counts direct children. A three-child paragraph that
        // opens with a hyperlink FieldStart and ends with a hyperlink FieldSeparator needs a
        // break.
        if (m_builder.CurrentParagraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 3)
        {
            ZenbeMex.Fields.FieldStart fieldStart = m_builder.CurrentParagraph.FirstChild as ZenbeMex.Fields.FieldStart;
            ZenbeMex.Fields.FieldSeparator fieldSeparator = m_builder.CurrentParagraph.LastChild as ZenbeMex.Fields.FieldSeparator;
            if (fieldStart != null && fieldSeparator != null &&
                fieldStart.FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink &&
                fieldSeparator.FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink)
                return true;
        }

        if (AlignmentMapper.camk(m_builder.CurrentParagraph))
            return true;

        // The caml check only counts while the first-paragraph flag is set.
        if (AlignmentMapper.caml(m_builder.CurrentParagraph) &&
            m_isFirstParagraph)
            return true;

        if (AlignmentMapper.camm(m_builder.CurrentParagraph))
            return true;

        return false;
    }

    internal bool IsActive()
    {
        return m_hasTemporaryParagraphs;
    }

    internal void SetActive(bool hasTemporaryParagraphs)
    {
        m_hasTemporaryParagraphs = hasTemporaryParagraphs;
    }

    private bool IsAfterHeadersFooters()
    {
        return m_fieldHelper != null && m_fieldHelper.cafr() != null &&
               m_fieldHelper.cafr().djxn();
    }

    private bool IsInsideHeadersFooters()
    {
        return m_fieldHelper != null && m_fieldHelper.cafr() != null &&
               m_fieldHelper.cafr().djxo();
    }

    #region Fields

    /// <summary>
    /// Flag behind IsActive and SetActive. While it is false, EndSection and ApplyRunProperties do
    /// nothing.
    /// </summary>
    private bool m_hasTemporaryParagraphs;

    [ZenbeMex.XAttr.xzi]
    private readonly fhe m_docLayout;

    private readonly FieldWriter2 m_docMdata;

    private readonly ZenbeMex.DocumentBuilder m_builder;

    private readonly DocumentContext2 m_layout;

    private readonly ile m_fieldHelper;

    private readonly ScopeTracker m_bookmarksMgr;

    private readonly ParagraphFormat2 m_complexData;

    /// <summary>
    /// Set at construction and by EndSection after an addition. NeedsParagraphBreak reads it.
    /// </summary>
    private bool m_isFirstParagraph;

    private bool m_isInCell;

    private readonly System.Collections.Generic.Stack<ZenbeMex.Paragraph> m_paragraphsStack;

    private readonly nwq m_rps;

    private readonly IdSet<ZenbeMex.Paragraph> m_visitedParagraphs = new IdSet<ZenbeMex.Paragraph>();

    #endregion Fields
}
