/*
 * Wraps a chart axis title as a document node: the base receives the title's text when the node is
 * built, and SetTitleText writes later edits back into the held title object.
 */
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartAxisTitleNode : ChartNodeBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChartAxisTitle chartTitle;

    internal ChartAxisTitleNode(Document document, ChartAxisTitle chartTitle)
        : base(document, chartTitle.Text)
    {
        this.chartTitle = chartTitle;
    }

    protected override void SetTitleText(string value)
    {
        this.chartTitle.Text = value;
    }

    internal override NodeKind2 NodeKind => NodeKind2.ChartTitle;

    internal ChartAxisTitle GetAxisTitle()
    {
        return this.chartTitle;
    }

    /// <summary>
    /// Replaces only the held title; the text already handed to the base is left unchanged.
    /// </summary>
    internal void SetAxisTitle(ChartAxisTitle chartTitle)
    {
        this.chartTitle = chartTitle;
    }
}
