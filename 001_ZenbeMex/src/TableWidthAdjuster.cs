/*
 * Decides, for laid-out nodes inside the rows of formula cells, whether a node should be replaced
 * by its child nodes, using width ratios, alignment and whether the row has one column. WriteRange
 * walks every row of every formula. For each node judged splittable, it passes the node's children
 * to the parent's ehvo and reparents them. TryAdjustCell runs the same decision for a single node
 * and only returns it. The jfp passed in supplies each node's alignment.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class TableWidthAdjuster : IRangeWriter2
{
    public TableWidthAdjuster(jfp initializer)
    {
        this.initializer = initializer;
    }

    public void WriteRange(IEnumerable<ContentSource2> formulas)
    {
        foreach (var formula in formulas)
            foreach (IGenericRecord<LayoutContext8> row in formula.erwc())
            {
                // A row with one column counts as a single vector, which lets ComputeTextPosition
                // use the full formula width.
                bool isSingleVector = row.GetColumns().Count == 1;
                foreach (TextCell<LayoutContext8> cell in row.GetColumns())
                    ShiftVectors(cell, isSingleVector, formula.ervx().Width);
            }
    }

    public bool TryAdjustCell(TypeTagNode vector)
    {
        var formula = vector?.GetStyle();
        var path = vector?.GetParentRef();
        if (formula == null
            || formula.erwc() == null
            || formula.erwc().Count == 0
            || path == null
            || vector.GetLayoutInfo() == null
            || vector.GetLayoutInfo().emry().Count == 1)
        {
            // False for any null link in the chain, for a formula with no rows, and for a node
            // whose emry() has exactly one item.
            return false;
        }

        bool isHorizontalFormula = path.ehvk().Count == 1;
        bool isSingleVector = FloatComparer.ztq(formula.erwc()[0].GetBounds().Width, path.arqz().Width, 0.1);

        var vectorsBound = RectangleExtensions.UnionAll<LayoutContext8>(path.ehvk(), v => v.GetBounds());

        bool considerIndents = isSingleVector;
        var modifiedTextPosition =
            ComputeTextPosition(considerIndents, formula.ervx().Width, vectorsBound.Width);
        return ShiftVectors(vector, path.arqz(), formula.ervx().Width, vectorsBound, modifiedTextPosition, isSingleVector, isHorizontalFormula);
    }

    private static void ShiftVectors(TypeTagNode vector)
    {
        // The hard cast throws InvalidCastException if any child is not a TypeTagNode.
        var vectors = vector.GetLayoutInfo().dxut().Select(v => (TypeTagNode)v).ToArray();
        vector.GetParentRef().ehvo(vector, vectors);
        foreach (var v in vectors)
            v.SetParent(vector.GetParentRef());
    }

    /// <summary>
    /// Example: with considerIndents true and a formula width of 100, vectors 40 wide give 100
    /// because 40 &lt; 50, while vectors 60 wide give 60. With considerIndents false, the vectors'
    /// width is always returned.
    /// </summary>
    private static float ComputeTextPosition(bool considerIndents, float formulaWidth,
        float vectorsWidth)
    {
        return considerIndents && vectorsWidth < formulaWidth * 0.5f
            ? formulaWidth
            : vectorsWidth;
    }

    private void ShiftVectors(TextCell<LayoutContext8> group, bool isSingleVector, float groupGeometryWidth)
    {
        bool isHorizontalFormula = group.ehvk().Count == 1;
        var vectorsBound = RectangleExtensions.UnionAll<LayoutContext8>(group.ehvk(), v => v.GetBounds());

        var vectors = group.ehvk().OfType<TypeTagNode>().ToList();
        // Bounds and the horizontal flag cover all children, but only TypeTagNode children are
        // tested; with none, nothing is shifted.
        if (vectors.Count == 0)
            return;

        float modifiedTextPosition = ComputeTextPosition(isSingleVector, groupGeometryWidth,
            vectorsBound.Width);

        foreach (TypeTagNode vector in vectors)
        {
            if (ShiftVectors(vector, group.arqz(), groupGeometryWidth, vectorsBound, modifiedTextPosition, isSingleVector, isHorizontalFormula))
                ShiftVectors(vector);
        }
    }

    /// <summary>
    /// Ordered checks on p = modifiedTextPosition and the node width w: p &gt; 3w splits and p
    /// &lt;= 2w keeps. For example, p = 100 splits w = 30, keeps w = 50 and sends w = 40 on to the
    /// alignment and width checks. The alignment lookup runs before these returns, so cflz is
    /// called for every node that has more than one emry() item.
    /// </summary>
    private bool ShiftVectors(TypeTagNode vector, RectangleF pathBaseRect, float formulaWidth, RectangleF vectorsBaseRect,
        float modifiedTextPosition,
        bool isSingleVector,
        bool isHorizontalFormula)
    {
        if (vector.GetLayoutInfo().emry().Count == 1)
            return false;

        var vectorAlignment = this.initializer.cflz(vector.GetLayoutInfo());

        if (modifiedTextPosition > vector.GetBounds().Width * 3)
            return true;

        if (modifiedTextPosition <= vector.GetBounds().Width * 2)
            return false;

        if (isSingleVector && isHorizontalFormula)
            return true;

        if (vectorAlignment == ZenbeMex.ParagraphAlignment.Justify &&
            vector.GetLayoutInfo().emry().Count > 2)
            return false;

        if (vectorsBaseRect.Width * 2 < (isSingleVector ? formulaWidth : pathBaseRect.Width))
            return true;

        // Left or justified nodes split unless FloatComparer.ztq returns true for avsy(false), a
        // vectors-bounds edge and 10. The edge is the left one when avtb() is true and the right
        // one otherwise. Any other alignment splits.
        if (vectorAlignment == ZenbeMex.ParagraphAlignment.Left ||
            vectorAlignment == ZenbeMex.ParagraphAlignment.Justify)
            return !FloatComparer.ztq(vector.GetLayoutInfo().avsy(false),
                vector.GetLayoutInfo().avtb() ? vectorsBaseRect.Left : vectorsBaseRect.Right, 10);

        return true;
    }

    #region Fields

    private readonly jfp initializer;

    #endregion
}
