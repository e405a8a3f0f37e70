/*
 * Decides whether a floating text-box shape anchored in a paragraph can be treated as wrappable,
 * and supplies the measurements that decision and its callers use. IsWrappableShape first rejects
 * on the shape's own properties, then on what follows the shape and on its position. Paragraph
 * heights come from DocumentModel2, measured at page text width minus indents. The edge, overlap
 * and gap helpers place a shape's text area horizontally from the left margin and vertically from
 * its Top. SetLayoutContext must be called before any method that reads paragraph width, and
 * SetAvailableWidth supplies the allowance used by IsBelowParagraph.
 */
using System;
using System.Collections.Generic;

internal sealed class ShapeWrapChecker
{
    /// <summary>
    /// Set through SetLayoutContext. GetParagraphWidth reads the page setup through it, so it must
    /// be set before any width or height measurement.
    /// </summary>
    private LayoutContext9 layoutContext;
    /// <summary>
    /// Read only by IsBelowParagraph, where it is added to the anchor paragraph's height; it stays
    /// 0 until SetAvailableWidth is called.
    /// </summary>
    private double availableWidth;
    private readonly DocumentModel2 documentModel;
    
    internal ShapeWrapChecker(DocumentModel2 documentModel)
    {
        this.documentModel = documentModel;
    }
    
    internal bool IsWrappableShape(ZenbeMex.Drawing.Shape shape)
    {
        // Each clause rejects one case: not top-level; no text box; a wrap type other than None; a
        // horizontal anchor other than Page, Column or LeftMargin; a vertical anchor other than
        // Paragraph or Page; any vertical alignment; Inside or Outside horizontal alignment; Top
        // plus the internal top margin below -4.5 (Top -5 with margin 0.3 gives -4.7 and fails); a
        // parent that is not a paragraph; non-zero rotation; or a table ancestor.
        if (!shape.IsTopLevel || !shape.HasTextBox() || shape.WrapType != ZenbeMex.Drawing.WrapType.None || !IsHorizontallyAnchored(shape.RelativeHorizontalPosition) || (shape.RelativeVerticalPosition != ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph && shape.RelativeVerticalPosition != ZenbeMex.Drawing.RelativeVerticalPosition.Page || shape.VerticalAlignment != ZenbeMex.Drawing.VerticalAlignment.None || shape.HorizontalAlignment == ZenbeMex.Drawing.HorizontalAlignment.Inside || shape.HorizontalAlignment == ZenbeMex.Drawing.HorizontalAlignment.Outside || shape.Top + shape.TextBox.InternalMarginTop < -4.5 || shape.ParentNode.NodeType != ZenbeMex.NodeType.Paragraph || !MathUtil.IsZero(shape.Rotation) || shape.GetAncestor(ZenbeMex.NodeType.Table) != null))
        {
            return false;
        }
        
        // The property checks above run first; these two look at following nodes and measure
        // paragraphs.
        if (!IsFollowedByContent(shape)) return false;
        if (!this.IsPositionAllowed(shape)) return false;
        return true;
    }
    
    internal static bool IsPageRelative(ZenbeMex.Drawing.Shape shape)
    {
        return shape.RelativeVerticalPosition == ZenbeMex.Drawing.RelativeVerticalPosition.Page;
    }
    
    /// <summary>
    /// Walks paragraphs from the span's first, subtracting each one's laid-out height from the span
    /// height, and collects those not in visited; visited is only read here. The block's height is
    /// the remaining height just before the first collected paragraph. Once something has been
    /// collected, the walk stops after the span's last paragraph; while nothing has been, it goes
    /// on past it until the next sibling is not a paragraph. Example: span 100, A (30, visited),
    /// then B (20, last) gives block [B] with height 70.
    /// </summary>
    internal ShapeWrapChecker.ParagraphBlock CollectParagraphs(IParagraphFormat format, ParagraphSpan span, UniqueSet<ZenbeMex.Paragraph> visited)
    {
        ShapeWrapChecker.ParagraphBlock block = new ShapeWrapChecker.ParagraphBlock();
        // With no first paragraph, the block carries the span height and a null paragraph list.
        if (span.GetFirstParagraph() == null)
        {
            block.SetHeight(span.GetHeight());
            return block;
        }
        
        double height = span.GetHeight();
        ZenbeMex.Paragraph paragraph = span.GetFirstParagraph();
        double width;
        bool isLast;
        do
        {
            if (!visited.Contains(paragraph))
            {
                if (block.GetParagraphs() == null)
                {
                    block.SetParagraphs(new List<ZenbeMex.Paragraph>());
                    block.SetHeight(height);
                }
                
                block.GetParagraphs().Add(paragraph);
            }
            
            width = this.GetParagraphWidth(paragraph);
            height -= this.GetLayoutHeight(paragraph, width);
            isLast = (object)paragraph == (object)span.GetLastParagraph();
            paragraph = GetNextParagraph(paragraph);
        } 
        while (paragraph != null && (!isLast || block.GetParagraphs() == null));
        // Nothing was collected, so the height left after subtracting every walked paragraph is
        // stored instead; it can fall below zero.
        if (block.GetParagraphs() == null)
        {
            block.SetHeight(height);
        }
        
        return block;
    }
    
    /// <summary>
    /// Page text width less the paragraph's left and right indents: a text width of 468 with a 36
    /// left indent gives 432.
    /// </summary>
    internal double GetParagraphWidth(ZenbeMex.Paragraph paragraph)
    {
        return this.GetLayoutContext().GetPageSetup().GetTextWidth() - ParagraphMetrics3.GetLeftIndent(paragraph) - ParagraphMetrics3.GetRightIndent(paragraph);
    }
    
    /// <summary>
    /// The same width rule applied inside a text box: the enclosing Shape's width less its internal
    /// left and right margins, then less the indents. The paragraph must have a Shape ancestor.
    /// </summary>
    internal static double GetContainingShapeWidth(ZenbeMex.Paragraph paragraph)
    {
        return GetTextBoxWidth((ZenbeMex.Drawing.Shape)paragraph.GetAncestor(ZenbeMex.NodeType.Shape)) - ParagraphMetrics3.GetLeftIndent(paragraph) - ParagraphMetrics3.GetRightIndent(paragraph);
    }
    
    internal static double GetTextBoxWidth(ZenbeMex.Drawing.Shape shape)
    {
        return shape.Width - shape.TextBox.InternalMarginLeft - shape.TextBox.InternalMarginRight;
    }
    
    /// <summary>
    /// Layout height at the page-based width, so this also needs the layout context to be set.
    /// </summary>
    internal double GetParagraphHeight(ZenbeMex.Paragraph paragraph)
    {
        return this.GetLayoutHeight(paragraph, this.GetParagraphWidth(paragraph));
    }
    
    /// <summary>
    /// Both measurements are delegated to DocumentModel2: MeasureWrappedHeight here and
    /// MeasureHeight below.
    /// </summary>
    internal double GetWrappedHeight(ZenbeMex.Paragraph paragraph, double width)
    {
        return this.GetDocumentModel().MeasureWrappedHeight(paragraph, width);
    }
    
    internal double GetLayoutHeight(ZenbeMex.Paragraph paragraph, double width)
    {
        return this.GetDocumentModel().MeasureHeight(paragraph, width);
    }
    
    internal double GetItemHeight(IBuildContext item)
    {
        return this.GetDocumentModel().MeasureHeight(item);
    }
    
    /// <summary>
    /// Only a directly following composite sibling that is a paragraph counts; any other node ends
    /// the chain with null.
    /// </summary>
    internal static ZenbeMex.Paragraph GetNextParagraph(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.GetNextCompositeSibling() as ZenbeMex.Paragraph;
    }
    
    /// <summary>
    /// Returns false if some node, from the first child onward via GetNextNode, is an inline with
    /// non-blank trimmed text, a group shape, or a shape that fails IsWrappableShape. Other node
    /// kinds pass, and so does a paragraph with no children.
    /// </summary>
    internal bool ContainsOnlyShapes(ZenbeMex.Paragraph paragraph)
    {
        for (ZenbeMex.Node node = paragraph.GetFirstChildNode(); node != null; node = node.GetNextNode())
        {
            if (node is ZenbeMex.Inline && node.GetText().Trim() != string.Empty)
            {
                return false;
            }
            
            if (node.NodeType == ZenbeMex.NodeType.GroupShape)
            {
                return false;
            }
            
            if (node.NodeType == ZenbeMex.NodeType.Shape && !this.IsWrappableShape((ZenbeMex.Drawing.Shape)node))
            {
                return false;
            }
        }
        
        return true;
    }
    
    internal bool IsSmallParagraph(ZenbeMex.Paragraph paragraph)
    {
        double width = this.GetParagraphWidth(paragraph);
        return this.FitsParagraphHeight(paragraph, width);
    }
    
    /// <summary>
    /// Finds the largest font size among the paragraph break font and all inline runs. It then
    /// measures the wrapped height at 15% more than width and accepts when that height is at most
    /// twice the largest size. Example: size 12 and width 400 are measured at 460 against a limit
    /// of 24.
    /// </summary>
    internal bool FitsParagraphHeight(ZenbeMex.Paragraph paragraph, double width)
    {
        double maxFontSize = paragraph.ParagraphBreakFont.Size;
        ZenbeMex.Node node;
        ZenbeMex.Inline inline;
        for (node = paragraph.GetFirstChildNode(); node != null; node = node.GetNextNode())
        {
            inline = node as ZenbeMex.Inline;
            if (inline != null && inline.Font.Size > maxFontSize)
            {
                maxFontSize = inline.Font.Size;
            }
        }
        
        double wrappedHeight = this.GetWrappedHeight(paragraph, width * 1.15d);
        double limit = maxFontSize * 2d;
        return wrappedHeight <= limit;
    }
    
    /// <summary>
    /// Only Page, Column and LeftMargin anchors pass; Margin, RightMargin, InsideMargin and
    /// OutsideMargin do not.
    /// </summary>
    internal static bool IsHorizontallyAnchored(ZenbeMex.Drawing.RelativeHorizontalPosition position)
    {
        if (position == ZenbeMex.Drawing.RelativeHorizontalPosition.Page || position == ZenbeMex.Drawing.RelativeHorizontalPosition.Column || position == ZenbeMex.Drawing.RelativeHorizontalPosition.LeftMargin)
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// The left edge of the text area is the aligned left plus the internal left margin.
    /// GetRightEdge removes that margin again and adds the width less the right margin, so aligned
    /// left 100, width 200 and margins of 5 give edges 105 and 295.
    /// </summary>
    internal static double GetLeftEdge(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Section section = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
        return GetAlignedLeft(shape, section) + shape.TextBox.InternalMarginLeft;
    }
    
    internal static double GetRightEdge(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Drawing.TextBox textBox = shape.TextBox;
        return GetLeftEdge(shape) - textBox.InternalMarginLeft + shape.Width - textBox.InternalMarginRight;
    }
    
    /// <summary>
    /// Sums half the line width of each visible side border, with hidden sides adding 0: left 1 and
    /// right 2 give 1.5.
    /// </summary>
    internal static double GetBorderWidth(ZenbeMex.Tables.Cell cell)
    {
        ZenbeMex.BorderCollection borders = cell.CellFormat.Borders;
        return (borders.Left.IsVisible ? borders.Left.GetLineWidth() / 2.0f : 0f) + (borders.Right.IsVisible ? borders.Right.GetLineWidth() / 2.0f : 0f);
    }
    
    /// <summary>
    /// The text area's top and bottom come straight from Top and Height, adjusted by the internal
    /// margins, with no vertical alignment applied.
    /// </summary>
    private static double GetTopEdge(ZenbeMex.Drawing.Shape shape)
    {
        return shape.Top + shape.TextBox.InternalMarginTop;
    }
    
    private static double GetBottomEdge(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Drawing.TextBox textBox = shape.TextBox;
        return GetTopEdge(shape) - textBox.InternalMarginTop + shape.Height - textBox.InternalMarginBottom;
    }
    
    /// <summary>
    /// Returns the overlapping width as a fraction of the first shape's text width. It returns -1
    /// when the ranges do not overlap, with touching edges counting as apart, and 0 when the first
    /// width is zero so nothing is divided by it. Example: 100 to 300 against 250 to 400 gives 50 /
    /// 200 = 0.25.
    /// </summary>
    internal static double GetHorizontalOverlap(ZenbeMex.Drawing.Shape first, ZenbeMex.Drawing.Shape second)
    {
        double firstLeft = GetLeftEdge(first);
        double firstRight = GetRightEdge(first);
        double secondLeft = GetLeftEdge(second);
        double secondRight = GetRightEdge(second);
        if (!(firstLeft < secondRight && firstRight > secondLeft))
        {
            return -1.0d;
        }
        
        double firstWidth = firstRight - firstLeft;
        if (MathUtil.IsZero(firstWidth))
        {
            return 0.0d;
        }
        
        return (Math.Min(firstRight, secondRight) - Math.Max(firstLeft, secondLeft)) / firstWidth;
    }
    
    /// <summary>
    /// Measures how far lower's text area rises above upper's text bottom once both are placed in
    /// the frame of upper's paragraph. It returns 0 when either shape has no paragraph, when
    /// lower's paragraph comes first, when the shapes do not overlap horizontally, or when the
    /// paragraph chain breaks.
    /// </summary>
    internal double GetVerticalGap(ZenbeMex.Drawing.Shape upper, ZenbeMex.Drawing.Shape lower)
    {
        double lowerTop;
        ZenbeMex.Paragraph current;
        double upperBottom;
        ZenbeMex.Paragraph upperParagraph = (ZenbeMex.Paragraph)upper.GetAncestor(ZenbeMex.NodeType.Paragraph);
        ZenbeMex.Paragraph lowerParagraph = (ZenbeMex.Paragraph)lower.GetAncestor(ZenbeMex.NodeType.Paragraph);
        if (upperParagraph == null || lowerParagraph == null)
        {
            return 0d;
        }
        
        if (lowerParagraph.IsBefore(upperParagraph))
        {
            return 0d;
        }
        
        double upperLeft = GetLeftEdge(upper);
        double lowerBottom, paragraphHeight;
        double upperRight = GetRightEdge(upper);
        double lowerLeft = GetLeftEdge(lower);
        double lowerRight = GetRightEdge(lower);
        if (!(upperLeft < lowerRight && upperRight > lowerLeft))
        {
            return 0d;
        }
        
        double upperTop = GetTopEdge(upper);
        upperBottom = GetBottomEdge(upper);
        lowerTop = GetTopEdge(lower);
        lowerBottom = GetBottomEdge(lower);
        // Each paragraph from upper's up to lower's, not including lower's, adds its height to
        // lower's top and bottom. This only moves lower down, so once lowerTop passes upperBottom
        // no gap is possible and the loop returns 0 early.
        current = upperParagraph;
        while ((object)current != (object)lowerParagraph)
        {
            if (lowerTop > upperBottom)
            {
                return 0d;
            }
            
            paragraphHeight = this.GetParagraphHeight(current);
            lowerBottom += paragraphHeight;
            lowerTop += paragraphHeight;
            current = GetNextParagraph(current);
            if (current == null)
            {
                return 0d;
            }
        }
        
        // Final rejections: lower starts at or below upper's bottom, lower ends more than 4 above
        // upper's bottom, or upper does not start strictly above lower. Example: upper 0 to 50,
        // and lower 10 to 30 after one 30-high paragraph becomes 40 to 60, giving a gap of 10.
        double tolerance = 4d;
        if (lowerTop >= upperBottom || lowerBottom + tolerance < upperBottom || upperTop >= lowerTop)
        {
            return 0d;
        }
        
        return upperBottom - lowerTop;
    }
    
    /// <summary>
    /// Page-anchored shapes are shifted by the left margin and aligned within the page width; every
    /// other anchor uses Left as is within the text width. The result is therefore measured from
    /// the left margin. Center and Right add their offset to that value. Example: Page anchor, Left
    /// 0, left margin 72, page width 612, width 200, centred: -72 + 206 = 134.
    /// </summary>
    private static double GetAlignedLeft(ZenbeMex.Drawing.Shape shape, ZenbeMex.Section section)
    {
        double left;
        ZenbeMex.PageSetup pageSetup = section.PageSetup;
        double areaWidth;
        switch (shape.RelativeHorizontalPosition)
        {
            case ZenbeMex.Drawing.RelativeHorizontalPosition.Page:
                left = shape.Left - pageSetup.LeftMargin;
                areaWidth = pageSetup.PageWidth;
                break;
            case ZenbeMex.Drawing.RelativeHorizontalPosition.Margin:
            case ZenbeMex.Drawing.RelativeHorizontalPosition.Column:
            case ZenbeMex.Drawing.RelativeHorizontalPosition.LeftMargin:
            case ZenbeMex.Drawing.RelativeHorizontalPosition.RightMargin:
            case ZenbeMex.Drawing.RelativeHorizontalPosition.InsideMargin:
            case ZenbeMex.Drawing.RelativeHorizontalPosition.OutsideMargin:
            default:
                left = shape.Left;
                areaWidth = pageSetup.GetTextWidth();
                break;
        }
        
        switch (shape.HorizontalAlignment)
        {
            case ZenbeMex.Drawing.HorizontalAlignment.Center:
                return left + (areaWidth - shape.Width) / 2.0d;
            case ZenbeMex.Drawing.HorizontalAlignment.Right:
                return left + (areaWidth - shape.Width);
            default:
                return left;
        }
    }
    
    /// <summary>
    /// A shape needs a following content node. If that node is a table,
    /// ListLabelHelper2.HasFollowingContent on the table rejects; for any other node, the shape
    /// itself must pass ListLabelHelper2.IsAllParagraphs.
    /// </summary>
    private static bool IsFollowedByContent(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Node next = shape.GetNextContentNode();
        if (next == null)
        {
            return false;
        }
        
        if (next is ZenbeMex.Tables.Table)
        {
            if (ListLabelHelper2.HasFollowingContent(next))
            {
                return false;
            }
        }
        else if (!ListLabelHelper2.IsAllParagraphs((ZenbeMex.CompositeNode)shape))
        {
            return false;
        }
        
        return true;
    }
    
    /// <summary>
    /// Column anchoring is rejected in a section with more than one text column. A page-anchored
    /// shape must not be first in its section, must sit in a Body or HeaderFooter whose parent is a
    /// Section, and must pass FitsAtPageTop. Any other anchor is rejected when IsBelowParagraph
    /// holds.
    /// </summary>
    private bool IsPositionAllowed(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.Section section = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
        ZenbeMex.PageSetup pageSetup = section.PageSetup;
        if (shape.RelativeHorizontalPosition == ZenbeMex.Drawing.RelativeHorizontalPosition.Column && section.GetSectionAttributes().GetTextColumns().GetCount() > 1)
        {
            return false;
        }
        
        if (IsPageRelative(shape))
        {
            if (ListLabelHelper2.IsFirstInSection(shape))
            {
                return false;
            }
            
            ZenbeMex.CompositeNode story = shape.GetAncestor(ZenbeMex.NodeType.Body) ?? shape.GetAncestor(ZenbeMex.NodeType.HeaderFooter);
            if (story == null || story.ParentNode.NodeType != ZenbeMex.NodeType.Section)
            {
                return false;
            }
            
            if (!this.FitsAtPageTop(shape, story, pageSetup))
            {
                return false;
            }
        }
        else
        {
            if (this.IsBelowParagraph(shape, pageSetup))
            {
                return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Sums the laid-out height of every paragraph in the story, with contentHeight kept at the
    /// total through the last non-empty paragraph, so trailing empty paragraphs do not count. The
    /// allowance is three times the largest paragraph-break font, starting from 11. Any
    /// non-paragraph child fails. Example: Top 200 with top margin 72 gives 128 of room and a limit
    /// of 161. The in-loop check uses the largest font seen so far, so a larger font later cannot
    /// undo a rejection.
    /// </summary>
    private bool FitsAtPageTop(ZenbeMex.Drawing.Shape shape, ZenbeMex.CompositeNode story, ZenbeMex.PageSetup pageSetup)
    {
        ZenbeMex.Paragraph paragraph;
        ZenbeMex.CompositeNode node;
        double maxFontSize;
        double contentHeight = 0.0d;
        double totalHeight = 0.0d;
        maxFontSize = 11d;
        double available = shape.Top - pageSetup.TopMargin;
        double pageWidth = pageSetup.GetTextWidth();
        for (node = story.GetFirstCompositeChild(); node != null; node = node.GetNextCompositeSibling())
        {
            if (node.NodeType != ZenbeMex.NodeType.Paragraph)
            {
                return false;
            }
            
            paragraph = (ZenbeMex.Paragraph)node;
            double width = pageWidth - ParagraphMetrics3.GetLeftIndent(paragraph) - ParagraphMetrics3.GetRightIndent(paragraph);
            totalHeight += this.GetLayoutHeight(paragraph, width);
            if (!paragraph.IsEmptyParagraph())
            {
                contentHeight = totalHeight;
            }
            
            if (paragraph.ParagraphBreakFont.Size > maxFontSize)
            {
                maxFontSize = paragraph.ParagraphBreakFont.Size;
            }
            
            if (contentHeight > available + 3d * maxFontSize)
            {
                return false;
            }
        }
        
        return contentHeight <= available + 3d * maxFontSize;
    }
    
    /// <summary>
    /// The shape counts as below when its Top exceeds the anchor paragraph's height at page width
    /// plus the value from SetAvailableWidth. With a height of 40 and 0 set, Top 41 is below.
    /// </summary>
    private bool IsBelowParagraph(ZenbeMex.Drawing.Shape shape, ZenbeMex.PageSetup pageSetup)
    {
        ZenbeMex.Paragraph paragraph = shape.ParentParagraph;
        double width = pageSetup.GetTextWidth() - ParagraphMetrics3.GetLeftIndent(paragraph) - ParagraphMetrics3.GetRightIndent(paragraph);
        double height = this.GetLayoutHeight(paragraph, width);
        return shape.Top > height + this.GetAvailableWidth();
    }
    
    internal LayoutContext9 GetLayoutContext()
    {
        return this.layoutContext;
    }
    
    internal void SetLayoutContext(LayoutContext9 context)
    {
        this.layoutContext = context;
    }
    
    internal double GetAvailableWidth()
    {
        return this.availableWidth;
    }
    
    internal void SetAvailableWidth(double width)
    {
        this.availableWidth = width;
    }
    
    private DocumentModel2 GetDocumentModel()
    {
        return this.documentModel;
    }
    
    /// <summary>
    /// Holds the result of CollectParagraphs: the collected paragraphs, or null when none were
    /// collected, and the height recorded for them.
    /// </summary>
    internal sealed class ParagraphBlock
    {
        private List<ZenbeMex.Paragraph> paragraphs;

        private double remainingHeight;

        internal List<ZenbeMex.Paragraph> GetParagraphs()
        {
            return this.paragraphs;
        }

        internal void SetParagraphs(List<ZenbeMex.Paragraph> value)
        {
            this.paragraphs = value;
        }

        internal void SetHeight(double value)
        {
            this.remainingHeight = value;
        }
    }
}
