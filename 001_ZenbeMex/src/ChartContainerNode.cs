/*
 * Builds and refreshes the child nodes of a chart shape. Construction appends a node for the chart
 * title. Then, for each chart from ShapeHelper.GetCharts, it appends a node for each titled X, Y
 * or Z axis and one wrapper per series. RefreshShape swaps in a new shape and walks the existing
 * children in that same order, updating each one in place instead of rebuilding. That walk
 * requires the new shape to have the same charts, titled axes and series counts as when the
 * children were built.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using ZenbeMex;

internal sealed class ChartContainerNode : ChartNodeBase
{
	/// <summary>
	/// The shape being mirrored; RefreshShape replaces it before the children are updated.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ZenbeMex.Drawing.Shape chartShape;

    internal ChartContainerNode(Document doc, ZenbeMex.Drawing.Shape chartShape) : base(doc)
    {
        this.chartShape = chartShape;
        BuildChildren(doc);
    }

    private void BuildChildren(Document doc)
    {
        // The title node is always first, because UpdateChildren reads it back from FirstChild.
        AppendChild<ChartTitleNode>(new ChartTitleNode(doc, chartShape.Chart.Title.GetTitleContent()));

        foreach (ChartContext chart in ShapeHelper.GetCharts(chartShape))
        {
            AppendAxisTitle(doc, chart.GetAxisX());
            AppendAxisTitle(doc, chart.GetAxisY());
            AppendAxisTitle(doc, chart.GetAxisZ());

            foreach (ZenbeMex.Drawing.Charts.ChartSeries series in chart.GetSeries())
            {
                AppendChild<ChartSeriesWrapper>(new ChartSeriesWrapper(doc, series));
            }
        }
    }

    /// <summary>
    /// Only DocumentItemBase nodes may be inserted as children.
    /// </summary>
    internal override bool CanInsertChild(Node node) { return node is DocumentItemBase; }

    internal override void RefreshShape(Node node)
    {
        chartShape = (ZenbeMex.Drawing.Shape)node;
        UpdateChildren();
    }

    private void AppendAxisTitle(Document doc, ZenbeMex.Drawing.Charts.ChartAxis axis)
    {
        // A missing axis or one without a title adds no node. UpdateAxisTitle applies the same
        // test, so positions stay aligned.
        if (axis != null && axis.GetAxisTitle() != null)
        {
            AppendChild<ChartAxisNode>(new ChartAxisNode(doc, axis.GetAxisTitle()));
        }
    }

    private void UpdateChildren()
    {
        ChartTitleNode ti = (ChartTitleNode)FirstChild;
        ti.Update(chartShape.Chart.Title.GetTitleContent());
        Node sibling = ti.NextSibling;

        foreach (ChartContext chart in ShapeHelper.GetCharts(chartShape))
        {
            sibling = UpdateAxisTitle(chart.GetAxisX(), sibling);
            sibling = UpdateAxisTitle(chart.GetAxisY(), sibling);
            sibling = UpdateAxisTitle(chart.GetAxisZ(), sibling);

            foreach (ZenbeMex.Drawing.Charts.ChartSeries series in chart.GetSeries())
            {
                ((ChartSeriesWrapper)sibling).SetSeries(series);
                sibling = sibling.NextSibling;
            }
        }
    }

    /// <summary>
    /// Returns the next node to update. It moves past sibling only when this axis has a title,
    /// mirroring the condition in AppendAxisTitle.
    /// </summary>
    private static Node UpdateAxisTitle(ZenbeMex.Drawing.Charts.ChartAxis axis, Node sibling)
    {
        if (axis != null && axis.GetAxisTitle() != null)
        {
            ((ChartTitleNode)sibling).Update(axis.GetAxisTitle());
            return sibling.NextSibling;
        }

        return sibling;
    }

    [SpecialName]
    internal override Node GetShape() { return chartShape; }

    [SpecialName]
    internal override NodeKind10 GetNodeKind() { return NodeKind10.Chart; }
}
