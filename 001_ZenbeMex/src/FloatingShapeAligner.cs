/*
 * Draws revision bars beside revised layout lines when the document has revisions and its options
 * show bars. The walk starts at the story's start and end borders. It then visits each column of
 * the same story, together with that column's header and descriptor lines. The walk recurses into
 * table cells, layers and text box frames so that nested lines are reached too. Each line with
 * revised content gets a filled rectangle in the configured colour and width, added to the
 * provider as a drawable.
 */
using System.Drawing;
using ZenbeMex.Drawing;
using ZenbeMex.Settings;

internal static class FloatingShapeAligner
{
    internal static void AlignFloatingShapes(BalloonLayoutElement element, FontProvider2 provider, DocumentRenderer2 renderer)
    {
        // Both checks must pass; otherwise nothing is drawn and no nodes are visited.
        if (!element.Document.HasRevisions)
        {
            return;
        }
        if (!element.GetLayoutNode().GetLayoutDocument().GetRevisionOptions().ShowRevisionBars())
        {
            return;
        }
        ProcessNode(element.GetLayoutNode().StartBorder(), provider, renderer);
        ProcessNode(element.GetLayoutNode().EndBorder(), provider, renderer);
        LayoutColumn column = element.GetLayoutNode().FirstSegment();
        // The walk starts at FirstSegment and steps with PreviousAcrossSections. It stops at null
        // or at the first column whose story is a different node.
        while (column != null && column.Story() == element.GetLayoutNode())
        {
            ProcessNode(column, provider, renderer);
            ProcessLine(column.Header(), provider, renderer);
            ProcessLine(column.Descriptor(), provider, renderer);
            column = column.PreviousAcrossSections();
        }
    }

    private static void ProcessNode(LayoutNode node, FontProvider2 provider, DocumentRenderer2 renderer)
    {
        if (node == null)
        {
            return;
        }
        // Line items are checked for bars; any other item is cast to ParagraphNode3 and its cells
        // are walked recursively.
        StyledNode item = node.GetFirstItem();
        while (item != null)
        {
            if (item.Kind() == LayoutElementKinds.Line)
            {
                ProcessLayoutLine((LayoutNode2)item, provider, renderer);
            }
            else
            {
                CellNode cell = ((ParagraphNode3)item).GetFirstCell();
                while (cell != null)
                {
                    ProcessNode(cell, provider, renderer);
                    cell = (CellNode)cell.NextSibling();
                }
            }
            item = (StyledNode)item.NextSibling();
        }
    }

    private static void ProcessLine(LayoutLine line, FontProvider2 provider, DocumentRenderer2 renderer)
    {
        if (line == null)
        {
            return;
        }
        LayerNode layer = line.GetFirstLayer();
        while (layer != null)
        {
            ProcessNode(layer, provider, renderer);
            layer = (LayerNode)layer.NextSibling();
        }
    }

    private static void ProcessLayoutLine(LayoutNode2 line, FontProvider2 provider, DocumentRenderer2 renderer)
    {
        LayoutEntity entity;
        if (HasRevisedContent(line))
        {
            // The resolved line replaces the original for both the bar and the nested walk below.
            // A null result ends processing of this line.
            line = LayoutNode2.ResolveLine(line);
            if (line == null)
            {
                return;
            }
            float num = GetBarPosition(line);
            // GetBarPosition returns float.MinValue when there is no margin, and the check on 0
            // then skips the bar.
            if (num >= 0f)
            {
                ColorValue2 color = provider.GetContext().GetRevisionOptions().GetRevisionBarsColor();
                DrawingShape shape = new DrawingShape();
                shape.SetFill(new SolidFill(color));
                PathFigure figure = new PathFigure();
                shape.GetPath().Figures().Add(figure);
                figure.SetClosed(true);
                // The vertical offset is measured relative to the page and converted to points;
                // the bar spans the full line height.
                float num2 = UnitConverter.ToPoints(LayoutEntity2.ComputeOffset(line, Point.Empty, LayoutElementKinds.Page, true, false).Y);
                RectangleF rectangleF = new RectangleF(num, num2, provider.GetContext().GetRevisionOptions().GetRevisionBarsWidth(), UnitConverter.ToPoints(line.Height()));
                DrawingBuilder builder = renderer.GetListener().CreateBuilder();
                figure.AddRectangle(rectangleF);
                builder.Add(shape);
                provider.AddDrawable(builder);
            }
        }
        // Follows the first-child chain and descends into text box stories found on display
        // elements.
        for (entity = line.GetFirstEntity(); entity != null; entity = entity.GetFirstChild())
        {
            if (entity.IsDisplayElement())
            {
                TextboxStory story = entity.GetLineBox(false);
                if (story != null)
                {
                    ProcessNode((TextBoxFrame)story.GetFirstChild(), provider, renderer);
                }
            }
        }
    }

    private static float GetBarPosition(LayoutNode2 line)
    {
        PageNode page = line.AsPage();
        HorizontalAlignment horizontalAlignment = line.GetLayoutDocument().GetRevisionOptions().GetRevisionBarsPosition();
        // Outside with mirrored margins becomes Right on odd pages and Left on even pages. Every
        // alignment except Right falls through to the left-margin rule.
        if (horizontalAlignment == HorizontalAlignment.Outside && line.GetPageSetup().GetMultiplePages() == MultiplePagesType.MirrorMargins)
        {
            horizontalAlignment = ((!page.IsOddNumbered()) ? HorizontalAlignment.Left : HorizontalAlignment.Right);
        }
        if (horizontalAlignment == HorizontalAlignment.Right)
        {
            float num = UnitConverter.ToPoints(page.Width() - page.ContentRight());
            if (num <= 0f)
            {
                return float.MinValue;
            }
            // The margin maps as follows: up to 24 gives 12, up to 72 gives half, and more gives
            // margin minus 36. A 100-point right margin gives 64, which is added to the content
            // edge.
            num = ((num <= 24f) ? 12f : ((num <= 72f) ? (num / 2f) : (num - 36f)));
            return UnitConverter.ToPoints(page.ContentRight()) + num;
        }
        // On the left the result is an absolute x. For example, margins of 20, 50 and 72 give 12,
        // 25 and 36.
        float num2 = UnitConverter.ToPoints(page.LeftOffset);
        if (num2 <= 0f)
        {
            return float.MinValue;
        }
        if (num2 <= 24f)
        {
            return 12f;
        }
        if (num2 <= 72f)
        {
            return num2 / 2f;
        }
        return num2 - 36f;
    }

    private static bool HasRevisedContent(LayoutNode2 line)
    {
        // A line that starts a story counts as revised when its paragraph's break run is revised.
        if (line.StartsNewStory() && line.GetParagraph().GetBreakRun().IsRevised())
        {
            return true;
        }
        // Scans from the enumerator's start up to and including the line's last entity; the first
        // revised document found returns true.
        TreeEnumerator enumerator = CreateEnumerator(line);
        while (true)
        {
            LayoutEntity entity = (LayoutEntity)enumerator.Current();
            if (entity.Document().IsRevised())
            {
                return true;
            }
            if (entity == line.GetLastEntity())
            {
                break;
            }
            enumerator.MoveNext();
        }
        return false;
    }

    private static TreeEnumerator CreateEnumerator(LayoutNode2 line)
    {
        // Steps back from the line's first entity over entities that share this line or are
        // frozen. It stops one past the first entity that does neither. If the enumerator ends at
        // the end, it restarts from the first entity.
        TreeEnumerator enumerator = line.Parent().GetTreeEnumerator().Clone();
        enumerator.SetCurrent(line.GetFirstEntity());
        while (enumerator.MovePrevious())
        {
            LayoutEntity entity = (LayoutEntity)enumerator.Current();
            if (entity.GetLine() != line && !entity.IsFrozen())
            {
                enumerator.MoveNext();
                break;
            }
        }
        if (enumerator.AtEnd())
        {
            enumerator.MoveToFirst();
        }
        return enumerator;
    }
}
