/*
 * Computes rectangles and page indexes for document nodes from a single LayoutRenderer built over
 * the document. Node bounds go from GetBounds to CalculateBounds. That method separates body nodes
 * from header, footer and footnote nodes. It then separates nodes inside shapes, measured by the
 * shape's own renderer, from the rest, which CalculateBodyNodeBounds handles by node type.
 * Failures are absorbed: GetBounds gives a 1×1 rectangle at (1,1) and GetPageNumber gives 0. Run
 * bounds are pieced together by matching the run's text against the span entities on its
 * paragraph's layout lines.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Fields;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Tables;
using ZenbeMex.Rendering;

/// <summary>
/// Calculates the bounds of document nodes.
/// </summary>
sealed class NodeBoundsCalculator
{
    /// <summary>
    /// Every layout lookup in the class goes through this one renderer, created from the document
    /// passed to the constructor.
    /// </summary>
    readonly LayoutRenderer layoutRenderer;

    internal NodeBoundsCalculator(Document docA)
    {
        layoutRenderer = new LayoutRenderer(docA);
    }

    /// <summary>
    /// Calculates the bounds of the given node.
    /// </summary>
    /// <param name="nodeA">Document node.</param>
    /// <param name="textParamA">Change parameters.</param>
    /// <returns>Calculated bounds as <see cref="RectangleF"/>.</returns>
    internal RectangleF GetBounds(Node nodeA, IStyledChange textParamA)
    {
        try
        {
            return CalculateBounds(nodeA, textParamA);
        }
        catch (Exception)
        {
            // Any exception becomes this fixed rectangle, so callers cannot tell a failure from a
            // genuine 1-point box at (1,1).
            return new RectangleF(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Calculates the index of the page where the node starts.
    /// </summary>
    /// <param name="nodeA">Document node.</param>
    /// <returns>Calculated page index.</returns>
    internal int GetPageNumber(Node nodeA)
    {
        try
        {
            return layoutRenderer.GetStartPageIndex(nodeA);
        }
        catch (Exception)
        {
            // A failure reads the same as the first page.
            return 0;
        }
    }

    /// <summary>
    /// Calculates the bounds of the page of the change.
    /// </summary>
    /// <param name="textParamA">Change parameters.</param>
    /// <returns>Calculated page bounds as <see cref="RectangleF"/>.</returns>
    internal RectangleF GetBounds(IStyledChange textParamA)
    {
        try
        {
            // Index() is treated as 1-based: an index of 3 reads Pages()[2], and 0 or a negative
            // value falls back to the first page.
            if (textParamA.Index() > 0)
            {
                return layoutRenderer.Pages()[textParamA.Index() - 1].GetRectangle();
            }
            return layoutRenderer.Pages()[0].GetRectangle();
        }
        catch (Exception)
        {
            return new RectangleF(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Returns page setup.
    /// </summary>
    /// <param name="number">Page number.</param>
    /// <returns><see cref="PageSetup"/> object.</returns>
    internal PageSetup GetPageSetup(int number)
    {
        try
        {
            return layoutRenderer.Pages()[number].Section().PageSetup;
        }
        catch (ArgumentOutOfRangeException)
        {
            // Only an out-of-range exception is caught; it falls back to the first page's section
            // setup, and any other exception propagates.
            return layoutRenderer.Pages()[0].Section().PageSetup;
        }
    }

    RectangleF CalculateBounds(Node nodeA, IStyledChange textParamA)
    {
        // Nodes outside the main body are measured through their header, footer or footnote
        // container, further down.
        if (IsNodeInBody(nodeA))
        {
            if (!IsInsideShape(nodeA))
            {
                return CalculateBodyNodeBounds(nodeA, textParamA);
            }
            else
            {
                // IsInsideShape has already found a Shape or GroupShape ancestor below the
                // Section, so this returns that nearest one. Its whole-shape bounds stand in for
                // the inner node.
                Node node = FindShapeAncestor(nodeA);
                ShapeRenderer renderer;
                switch (node.NodeType)
                {
                    case NodeType.GroupShape:
                        renderer = new ZenbeMex.Rendering.ShapeRenderer(node as GroupShape);
                        break;
                    case NodeType.Shape:
                        renderer = new ZenbeMex.Rendering.ShapeRenderer(node as Shape);
                        break;
                    default:
                        return new RectangleF(1f, 1f, 1f, 1f);
                }
                return renderer.OpaqueBoundsInPoints;
            }
        }
        else
        {
            // The header or footer itself, or the nearest HeaderFooter or Footnote ancestor, is
            // measured by its first layout entity.
            Node nodeHF = nodeA.NodeType == NodeType.HeaderFooter ? nodeA : FindHeaderFooterAncestor(nodeA);
            var param = layoutRenderer.FindEntitiesFor(nodeHF).GetFirst().GetRectangle();
            // Y is flipped against the height of the page selected by the 1-based Index(): a page
            // 792 high and an entity at Y 36 give 756.
            param.Y = layoutRenderer.Pages()[textParamA.Index() > 0 ? textParamA.Index() - 1 : 0].GetRectangle().Height - param.Y;
            return param;
        }
    }

    /// <summary>
    /// Dispatches by node type. Run comes first, GroupShape is tested before Shape, and Paragraph
    /// before the parent-shape fallback at the end. Anything unmatched yields an empty rectangle at
    /// the origin.
    /// </summary>
    RectangleF CalculateBodyNodeBounds(Node nodeA, IStyledChange textParamA)
    {
        if (nodeA is Run)
        {
            // A run inside a comment gets the rectangle of the comment's first layout entity. The
            // width is re-read from that same entity, so the result equals the entity's rectangle.
            if (((Inline)nodeA).ParentParagraph.ParentNode is Comment)
            {
                var commentEntities = layoutRenderer.FindEntitiesFor(((Inline)nodeA).ParentParagraph.ParentNode);
                RectangleF firstCell = commentEntities.GetFirst().GetRectangle();

                return new RectangleF(firstCell.X, firstCell.Y, commentEntities.GetFirst().GetRectangle().Width, firstCell.Height);
            }
            var thisRun = nodeA as Run;
            var flowLayout = new BoundingBoxCollector();
            var arrRectf = new List<RectangleF>();

            // положение текствого поля относительно параграфа
            int currPosition = 0;

            // длина текстового поля, которая еще не нашлась на странице
            int textLength = thisRun.Text.Length;

            bool isRunFrom = false;

            // собираем прошедший текст
            var sbPlast = new StringBuilder();

            // вытаскиваем параграф, в котором находится Run
            var paragraph = thisRun.ParentParagraph;

            // Sums the text before this run, skipping any run directly after a FieldStart. With
            // runs "Hello ", FieldStart, "PAGE" and then the target, only "Hello " counts, so
            // currPosition becomes 6.
            foreach (Run r in paragraph.Runs)
            {
                if (r == nodeA)
                {
                    break;
                }
                if (r.PreviousSibling == null || r.PreviousSibling.NodeType != NodeType.FieldStart)
                {
                    sbPlast.Append(r.Text);
                    currPosition += r.Text.Length;
                }
            }

            string modParagraphText = sbPlast.ToString();

            // координаты параграфа
            var layout = layoutRenderer.FindEntitiesFor(paragraph);

            // контейнер для записи результата извлечения
            RectangleF res = new RectangleF(0, 0, 0, 0);

            // The character class matches any one of . , ! ? : ; or |, and must be followed by a
            // space and at least one more character. For ", and more", the ", " moves into the
            // preceding text, textLength drops by 2 and the search text becomes "and more".
            string pat = @"^[.|,|!|?|:|;] .+";
            // проверка - если текст начинается со знака препинания и пробела, то их нужно пропустить и добавить к предыдущим символам
            string switching;

            if (System.Text.RegularExpressions.Regex.IsMatch(thisRun.Text, pat))
            {
                modParagraphText += thisRun.Text.Substring(0, 2);
                textLength -= 2;
                currPosition += 2;
                switching = thisRun.Text.Substring(2);
            }
            else
            {
                switching = thisRun.Text;
            }
            try
            {
                // translation - линия, flow - кусочки
                foreach (LayoutEntity2 transLayout in layout)
                {
                    // выход из цикла, если длина меньше 1
                    if (textLength <= 0) break;

                    foreach (LayoutEntity2 flowLayout2 in transLayout.FindChildrenByType(LayoutEntityType.Span, false))
                    {
                        // смотрим, когда начало фрагмента равно нашему Run по положению = ищем положение
                        // самого первого фрагмента
                        var pri1 = flowLayout2.CollectText().Contains(switching) || switching.Contains(flowLayout2.CollectText());
                        var pri2 = currPosition == 0;
                        var prim = pri1 && pri2;
                        if (( prim ) || isRunFrom)
                        {
                            arrRectf.Add(flowLayout2.GetRectangle());
                            isRunFrom = true;
                            textLength -= flowLayout2.CollectText().Length;

                            if (textLength <= 0)
                            {
                                isRunFrom = false; break;
                            }
                            // The line rectangle is recorded only when the run continues past this
                            // span; the merge step switches on GetHasMultiple() of this collector.
                            flowLayout.Add4(transLayout.GetRectangle());
                        }
                        else
                        {
                            // расчет, если длина фрагмента фрагмента больше чем положение
                            if (flowLayout2.CollectText().Length > currPosition && flowLayout2.CollectText().Substring(currPosition).Contains(switching))
                            {
                                arrRectf.Add(flowLayout2.GetRectangle());
                                isRunFrom = true;
                                textLength -= flowLayout2.CollectText().Length - currPosition;

                                switching = switching.Substring(flowLayout2.CollectText().Length - currPosition);

                                if (textLength <= 0)
                                {
                                    isRunFrom = false; break;
                                }

                                currPosition = 0;
                                flowLayout.Add4(transLayout.GetRectangle());
                                continue;
                            }
                        }

                        // расчет если длина строки меньше чем положение, то есть часть фрагмента уже выбрали
                        if (modParagraphText.Contains(flowLayout2.CollectText()))
                        {
                            currPosition -= flowLayout2.CollectText().Length;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // если ничего не нашли, то выбрасываем исключение
                if (arrRectf.Count == 0)
                {
                    throw;
                }
            }

            // нахождение одного прямоугольника
            if (arrRectf.Count >= 1)
            {
                res.X = arrRectf[0].X;
                res.Y = arrRectf[0].Y;
                var lay = layout.GetFirst().GetRectangle();
                float lW = lay.Width;
                foreach (RectangleF item in arrRectf)
                {
                    // изменение положения
                    if (flowLayout.GetHasMultiple())
                    {
                        if (res.X > item.X)
                        {
                            res.X = item.X;
                        }

                        res.Height = flowLayout.GetTotalHeight();
                        res.Width = flowLayout.GetMaxWidth();
                    }
                    else
                    {
                        if (res.Height < item.Height)
                        {
                            res.Height = item.Height;
                        }

                        if (res.Width < lW)
                        {
                            res.Width += item.Width;
                        }
                    }

                }
            }
            return res;
        }
        var group = nodeA as GroupShape;
        if (group != null)
        {
            return new RectangleF(group.BoundsInPoints.X, group.BoundsInPoints.Y,
            group.BoundsInPoints.Width, group.BoundsInPoints.Height);
        }

        if (nodeA is Shape)
        {

            RectangleF shapeParam;
            if (nodeA.ParentNode is GroupShape)
            {
                // A shape in a group reports the whole group's bounds, obtained through GetBounds,
                // so a failure there yields its fixed rectangle.
                shapeParam = GetBounds(nodeA.ParentNode, textParamA);
            }
            else
            {
                var shape = layoutRenderer.FindEntitiesFor(nodeA);
                shapeParam = new RectangleF(shape.GetFirst().GetRectangle().X, shape.GetFirst().GetRectangle().Y,
                shape.GetFirst().GetRectangle().Width, shape.GetFirst().GetRectangle().Height);
            }
            return shapeParam;
        }

        Table table = nodeA as Table;
        if (table != null)
        {
            var tab = layoutRenderer.FindEntitiesFor(nodeA);
            // A table split over pages adds up every fragment's height, for example 200 + 150 =
            // 350. X and Y come from the first fragment and the width from the last.
            float Height = 0;
            foreach (LayoutEntity2 where in tab)
            {
                Height += where.GetRectangle().Height;
            }
            return new RectangleF(tab.GetFirst().GetRectangle().X, tab.GetFirst().GetRectangle().Y, tab.GetLast().GetRectangle().Width, Height);
        }
        Cell cell = nodeA as Cell;
        if (cell != null)
        {
            var cv = layoutRenderer.FindEntitiesFor(nodeA);
            return new RectangleF(cv.GetFirst().GetRectangle().X, cv.GetFirst().GetRectangle().Y, cv.GetFirst().GetRectangle().Width, cv.GetFirst().GetRectangle().Height);
        }
        Paragraph par;
        par = nodeA as Paragraph;
        if (par != null)
        {
            // A paragraph placed directly in a shape or group takes that container's bounds with
            // effects.
            switch (par.ParentNode.NodeType)
            {
                case NodeType.GroupShape:
                    return ((GroupShape)par.ParentNode).BoundsWithEffects;
                case NodeType.Shape:
                    return ((Shape)par.ParentNode).BoundsWithEffects;
            }
            var fram = layoutRenderer.FindEntitiesFor(par);

            List<RectangleF> arrRectf = new List<RectangleF>();
            RectangleF res = new RectangleF(1, 1, 1, 1);
            // Each line's width is the sum of its span widths and its height is its tallest span.
            // The lines are then merged with the leftmost X, the widest line and the summed
            // heights. For example, lines of 300 and 120 points, each 14 high, give 300 by 28. The
            // width starts at 1, and a paragraph with no lines keeps (1,1,1,1).
            foreach (LayoutEntity2 lineEntity in fram)
            {
                RectangleF tempRes = new RectangleF(0, 0, 0, 0);
                tempRes.X = lineEntity.GetRectangle().X;
                tempRes.Y = lineEntity.GetRectangle().Y;


                foreach (LayoutEntity2 flowEl in lineEntity.FindChildrenByType(LayoutEntityType.Span, false))
                {
                    if (flowEl.GetRectangle().Height > tempRes.Height) tempRes.Height = flowEl.GetRectangle().Height;
                    tempRes.Width += flowEl.GetRectangle().Width;
                }

                arrRectf.Add(tempRes);
            }

            if (arrRectf.Count >= 1)
            {
                res.X = arrRectf[0].X;
                res.Y = arrRectf[0].Y;
                res.Height = 0;

                foreach (RectangleF item in arrRectf)
                {
                    if (res.X > item.X) res.X = item.X;
                    if (res.Width < item.Width) res.Width = item.Width;
                    res.Height += item.Height;
                }
            }
            return res;
        }
        Section section = nodeA as Section;
        if (section != null)
        {
            var section2 = layoutRenderer.FindEntitiesFor(nodeA);
            return new RectangleF(section2.GetFirst().GetRectangle().X, section2.GetFirst().GetRectangle().Y, section2.GetFirst().GetRectangle().Width, section2.GetFirst().GetRectangle().Height);
        }
        var comment = nodeA as Comment;
        if (comment != null)
        {
            var comment2 = layoutRenderer.FindEntitiesFor(nodeA);
            return new RectangleF(comment2.GetFirst().GetRectangle().X, comment2.GetFirst().GetRectangle().Y, comment2.GetFirst().GetRectangle().Width, comment2.GetFirst().GetRectangle().Height);
        }
        var officeMath = nodeA as ZenbeMex.Math.OfficeMath;
        if (officeMath != null)
        {
            var mathRenderer = new ZenbeMex.Rendering.OfficeMathRenderer(officeMath);
            return new RectangleF(mathRenderer.OpaqueBoundsInPoints.X, mathRenderer.OpaqueBoundsInPoints.Y, mathRenderer.OpaqueBoundsInPoints.Width, mathRenderer.OpaqueBoundsInPoints.Height);
        }
        if (nodeA is FieldStart || nodeA is FieldEnd || nodeA is FieldSeparator)
        {
            return layoutRenderer.FindEntitiesFor(nodeA).GetFirst().GetRectangle();
        }
        // A last resort for nodes whose parent or grandparent is a Shape is that shape's bounds
        // with effects.
        if (nodeA.ParentNode.ParentNode.NodeType == NodeType.Shape || nodeA.ParentNode.NodeType == NodeType.Shape)
        {
            if (nodeA.ParentNode.NodeType == NodeType.Shape)
            {
                return ((Shape)nodeA.ParentNode).BoundsWithEffects;
            }
            else if (nodeA.ParentNode.ParentNode.NodeType == NodeType.Shape)
            {
                return ((Shape)nodeA.ParentNode.ParentNode).BoundsWithEffects;
            }
        }
        return new RectangleF(0, 0, 0, 0);
    }

    /// <summary>
    /// Проверяет, принадлежит ли узел основному тексту документа (Body).
    /// </summary>
    /// <param name="nodeA">Document node.</param>
    /// <returns> true, if it's in the body </returns>
    static bool IsNodeInBody(Node nodeA)
    {
        // Climbs toward the root and returns true once a parent is Body or the node is itself a
        // Section. Reaching a Section parent first, as with a paragraph in a HeaderFooter, or
        // running out of parents, returns false.
        while (true)
        {
            if (nodeA.ParentNode == null)
            {
                return false;
            }

            if (nodeA.ParentNode.NodeType == NodeType.Body || nodeA.NodeType == NodeType.Section)
            {
                return true;
            }

            if (nodeA.ParentNode.NodeType == NodeType.Section)
            {
                return false;
            }

            nodeA = nodeA.ParentNode;
        }
    }

    /// <summary>
    /// Проверяет, находится ли узел внутри объекта Shape или GroupShape.
    /// </summary>
    /// <param name="nodeA">Document node.</param>
    /// <returns> true, if it's inside a shape. </returns>
    private static bool IsInsideShape(Node nodeA)
    {
        while (true)
        {
            // The search stops at the Section level.
            if (nodeA.ParentNode == null || nodeA.ParentNode.NodeType == NodeType.Section)
            {
                return false;
            }

            if (nodeA.ParentNode.NodeType == NodeType.Shape || nodeA.ParentNode.NodeType == NodeType.GroupShape)
            {
                return true;
            }
            nodeA = nodeA.ParentNode;
        }
    }

    /// <summary>
    /// Находит предка, являющегося объектом GroupShape или Shape.
    /// </summary>
    /// <param name="nodeA">Document node.</param>
    /// <returns>Ancestor that is a GroupShape or Shape object.</returns>
    static Node FindShapeAncestor(Node nodeA)
    {
        // Unlike IsInsideShape, this does not stop at a Section; it returns the nearest Shape or
        // GroupShape ancestor, or null at the root.
        while (true)
        {
            if (nodeA.ParentNode == null)
            {
                return null;
            }
            if (nodeA.ParentNode.NodeType == NodeType.Shape || nodeA.ParentNode.NodeType == NodeType.GroupShape)
            {
                return nodeA.ParentNode;
            }

            nodeA = nodeA.ParentNode;
        }
    }

    /// <summary>
    ///  Находит предка, являющегося объектом HeaderFooter или Footnote
    /// </summary>
    /// <param name="nodeA">Document node.</param>
    /// <returns> Ancestor that is a HeaderFooter or Footnote object.</returns>
    static Node FindHeaderFooterAncestor(Node nodeA)
    {
        // Returns the nearest HeaderFooter or Footnote ancestor, or null when the climb reaches
        // the root.
        while (true)
        {
            if (nodeA.ParentNode == null)
            {
                return null;
            }
            if (nodeA.ParentNode.NodeType == NodeType.HeaderFooter || nodeA.ParentNode.NodeType == NodeType.Footnote)
            {
                return nodeA.ParentNode;
            }

            nodeA = nodeA.ParentNode;
        }
    }
}
