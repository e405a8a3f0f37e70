/*
 * Places a target paragraph after the builder's current paragraph, or warns via the document
 * callback when CanInsert fails. Each pass walks in pre-order: FindSource picks the first
 * paragraph lacking key 10 or 130, FindTarget finds or creates the next paragraph, MarkParagraph
 * sets both keys so later passes skip the source, and PrepareParagraph adds marker runs and may
 * move the cursor. A second pass runs only when the first returns clkl().
 */
using System;
using ZenbeMex;

#nullable disable
internal sealed class ParagraphMarkerInserter
{
  private DocumentBuilder builder;
  /// <summary>
  /// Used both as the text of added runs and as the prefix that shows a run already carries a
  /// marker.
  /// </summary>
  private static string markerText = StringTable2.Lookup(-2076895500);

  private ParagraphMarkerInserter()
  {
  }

  internal static void FixCurrentParagraph(DocumentBuilder documentBuilder)
  {
    if (!ParagraphMarkerInserter.CanInsert(documentBuilder))
      return;
    ParagraphMarkerInserter inserter = new ParagraphMarkerInserter();
    inserter.builder = documentBuilder;
    if (!inserter.TryInsertParagraph())
      return;
    inserter.TryInsertParagraph();
  }

  private static bool CanInsert(DocumentBuilder documentBuilder)
  {
    if (documentBuilder.CurrentParagraph.fhfy() && documentBuilder.CurrentParagraph.GetAncestor(NodeType.Shape) == null)
      return true;
    WarningReporter2.WarnUnknownSource(documentBuilder.Document.WarningCallback, StringTable2.Lookup(-2076678270), new object[0]);
    return false;
  }

  private bool TryInsertParagraph()
  {
    InsertionState state = this.FindInsertionState();
    if (state.clkg() == null || state.clkh() == null)
      return false;
    ParagraphMarkerInserter.MarkParagraph(state.clkg());
    // A created target has no parent yet: it goes into clki() before clkj(), else after clkk(),
    // else it stays detached.
    if (state.clkh().ParentNode == null)
    {
      if (state.clkj() != null)
        state.clki().InsertBefore<Paragraph>(state.clkh(), state.clkj());
      else if (state.clkk() != null)
        state.clki().InsertAfter<Paragraph>(state.clkh(), state.clkk());
    }
    this.PrepareParagraph(state);
    return state.clkl();
  }

  private static void MarkParagraph(Paragraph paragraph)
  {
    paragraph.fhfb()[10] = (object) BoolValueWrapper.dhmb;
    paragraph.fhfb()[130] = (object) BoolValueWrapper.dhmb;
  }

  private void PrepareParagraph(InsertionState d)
  {
    Paragraph paragraph1 = d.clkh();
    Run run1 = paragraph1.fhfw();
    bool flag = run1 != null && StringHelper.IsValid(run1.Text);
    bool run2 = flag && run1.Text.StartsWith(ParagraphMarkerInserter.markerText, StringComparison.Ordinal);
    // With clkl() false and not an end-of-cell fhgd() paragraph, a marker run is appended when no
    // first run has valid text, then prepended unless the first run starts with it.
    if (!d.clkl())
    {
      if (!paragraph1.IsEndOfCell || !paragraph1.fhgd())
      {
        if (!flag)
        {
          Paragraph paragraph2 = paragraph1;
          Run run3 = new Run((DocumentBase) this.GetDocument());
          run3.Text = ParagraphMarkerInserter.markerText;
          paragraph2.AppendChild<Run>(run3);
        }
        if (!paragraph1.fhfw().Text.StartsWith(ParagraphMarkerInserter.markerText, StringComparison.Ordinal))
        {
          Paragraph paragraph3 = paragraph1;
          Run run4 = new Run((DocumentBase) this.GetDocument());
          run4.Text = ParagraphMarkerInserter.markerText;
          paragraph3.PrependChild<Run>(run4);
        }
      }
    }
    // The cursor moves only from the source's end: to the target without a valid first run, to
    // that run when it began with the marker and clkl() is false, else to Runs[1].
    if (!this.IsCursorAtEndOf(d.clkg()))
      return;
    if (!flag)
      this.MoveTo((Node) paragraph1);
    else if (run2 && !d.clkl())
      this.MoveTo((Node) paragraph1.fhfw());
    else
      this.MoveTo((Node) paragraph1.Runs[1]);
  }

  private bool IsCursorAtEndOf(Paragraph paragraph)
  {
    if (this.GetCurrentParagraph() != paragraph || !this.IsAtEndOfParagraph())
      return false;
    CompositeNode parentNode = paragraph.ParentNode;
    return parentNode.NodeType != NodeType.StructuredDocumentTag || parentNode.fcof() != paragraph;
  }

  private InsertionState FindInsertionState()
  {
    InsertionState state = new InsertionState();
    this.FindSource(state, (Node) this.GetCurrentParagraph());
    if (state.clkg() == null)
      return state;
    this.FindTarget(state, (Node) state.clkg());
    return state;
  }

  private void FindTarget(InsertionState d, Node node)
  {
    while (node != null)
    {
      if (node.NodeType == NodeType.Table)
        d.clkg(false);
      // A block-level tag ends the walk when clkl() is false, with a new target paragraph created;
      // otherwise the walk stops only if the cursor sits at the source's end.
      if (ParagraphMarkerInserter.IsBlockTag(node))
      {
        d.clkg(!d.clkg().fhgc());
        if (!d.clkl())
        {
          d.clkg(node);
          d.clkh(new Paragraph((DocumentBase) this.GetDocument()));
          d.clkg(node.ParentNode);
          break;
        }
        if (this.IsCursorAtEndOf(d.clkg()))
          break;
      }
      bool flag = d.clkg() == node;
      // The first paragraph after the source becomes the target; the source itself qualifies only
      // when it ends its section, and then a new paragraph is created as well.
      if (node.NodeType == NodeType.Paragraph && (!flag || d.clkg().IsEndOfSection))
      {
        if (flag)
        {
          d.clkh(new Paragraph((DocumentBase) this.GetDocument()));
          d.clkh(node);
        }
        else
          d.clkh((Paragraph) node);
        d.clkg(node.ParentNode);
        break;
      }
      node = node.NextPreOrder(this.GetDocument());
    }
  }

  private void FindSource(InsertionState d, Node node)
  {
    for (; node != null; node = node.NextPreOrder(this.GetDocument()))
    {
      if (node.NodeType == NodeType.Paragraph)
      {
        Paragraph paragraph = (Paragraph) node;
        // End-of-cell paragraphs, and section-end fhgd() paragraphs directly inside a block tag,
        // stop the search with no source, so the pass inserts nothing.
        if (paragraph.IsEndOfCell || paragraph.IsEndOfSection && ParagraphMarkerInserter.IsBlockTag((Node) paragraph.ParentNode) && paragraph.fhgd())
        {
          d.clkg((Paragraph) null);
          break;
        }
        FontProperties paragraphFormattingDirect = paragraph.fhfb();
        if (!paragraphFormattingDirect.bfwa(10) || !paragraphFormattingDirect.bfwa(130))
        {
          d.clkg(paragraph);
          break;
        }
      }
    }
  }

  private static bool IsBlockTag(Node node)
  {
    return node.NodeType == NodeType.StructuredDocumentTag && NodeUtils.IsBlockLevelMarkup(node);
  }

  private void MoveTo(Node node) => this.builder.MoveTo(node);

  private Document GetDocument() => this.builder.Document;

  private Paragraph GetCurrentParagraph() => this.builder.CurrentParagraph;

  private bool IsAtEndOfParagraph()
  {
    Node currentNode = this.builder.CurrentNode;
    if (currentNode == null)
      return true;
    Node lastChild = this.GetCurrentParagraph().LastChild;
    // Trailing boundary-type children are skipped backwards; reaching a non-boundary node first
    // gives false, and reaching the current node gives whether it is boundary-type itself.
    while (lastChild != null && lastChild != currentNode)
    {
      if (NodeUtils.HasBoundaryType(lastChild))
        lastChild = lastChild.PreviousSibling;
      else
        break;
    }
    return NodeUtils.HasBoundaryType(lastChild);
  }
}
