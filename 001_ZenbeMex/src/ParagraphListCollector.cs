/*
 * Gathers, for a paragraph, the node of the parent row of each row layout visited. Collect uses a
 * fresh collector per call, so separate calls never share the rows list.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class ParagraphListCollector : LayoutVisitor
{
    private System.Collections.Generic.List<LayoutNode2> rows;

    public ParagraphListCollector()
    {
    }

    internal static System.Collections.Generic.List<LayoutNode2> Collect(Paragraph paragraph, Shading shading, int[] indices)
    {
        ParagraphListCollector collector = new ParagraphListCollector();
        return collector.CollectRows(paragraph, shading, indices);
    }

    /// <summary>
    /// The rows list must be assigned before any row is visited. Each visit appends once, so a row
    /// reached twice appears twice.
    /// </summary>
    internal override void VisitRowLayout(RowLayout2 row)
    {
        rows.Add(row.GetParentRow().GetNode());
    }
}
