/*
 * Mirrors a chart shape as child nodes. The first child is a title adapter. Then, for each chart
 * group, come adapters for the category, value and series axes that have a target, followed by one
 * series node per series. When a new chart shape is appended, the existing children are rebound in
 * place rather than rebuilt, so the update walk must follow the same order as creation. RemoveNode
 * hands back the held shape instead of this node.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;


internal sealed class ChartNodeSynchronizer : UnsupportedCompositeNode
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Shape shape;

    internal ChartNodeSynchronizer(Document document, Shape shape) : base(document)
    {
        this.shape = shape;
        // Must follow the field assignment, because CreateChildren reads the chart through shape.
        CreateChildren(document);
    }

    private void CreateChildren(Document document)
    {
        // The title adapter is always the first child; UpdateChildren relies on this when it casts
        // FirstChild.
        AppendChild(new WrappedTargetAdapter(document, shape.Chart.Title.GetTarget()));
        foreach (ChartGroup group in ChartHelper.GetChartGroups(shape))
        {
            AddAxisNode(document, group.GetCategoryAxis());
            AddAxisNode(document, group.GetValueAxis());
            AddAxisNode(document, group.GetSeriesAxis());
            foreach (ChartSeries chartSeries in group.GetSeries())
            {
                AppendChild(new ChartSeriesNode(document, chartSeries));
            }
        }
    }

    /// <summary>
    /// Only chart shapes are accepted; AppendChildNode relies on this when it casts.
    /// </summary>
    internal override bool CanAccept(Node node)
    {
        return node is ChartShape;
    }

    internal override void AppendChildNode(Node node)
    {
        shape = (Shape)node;
        UpdateChildren();
    }

    /// <summary>
    /// Axes that are null or have no target get no child, so the child count varies per chart;
    /// UpdateAxisNode skips the same axes to stay aligned.
    /// </summary>
    private void AddAxisNode(Document document, ChartAxis axis)
    {
        if (axis != null && axis.GetTarget() != null)
        {
            AppendChild(new ChartAxisNode(document, axis.GetTarget()));
        }
    }

    /// <summary>
    /// Walks siblings in the exact order CreateChildren appended them. Precondition: the new shape
    /// has the same present axes and series counts per group, since each child is cast and advanced
    /// without a count check.
    /// </summary>
    private void UpdateChildren()
    {
        var adapter = (WrappedTargetAdapter)FirstChild;
        adapter.SetTarget(shape.Chart.Title.GetTarget());
        var node = adapter.NextSibling;
        foreach (ChartGroup group in ChartHelper.GetChartGroups(shape))
        {
            node = UpdateAxisNode(group.GetCategoryAxis(), node);
            node = UpdateAxisNode(group.GetValueAxis(), node);
            node = UpdateAxisNode(group.GetSeriesAxis(), node);
            foreach (ChartSeries chartSeries in group.GetSeries())
            {
                ((ChartSeriesNode)node).SetSeries(chartSeries);
                node = node.NextSibling;
            }
        }
    }

    private static Node UpdateAxisNode(ChartAxis axis, Node node)
    {
        if (axis != null && axis.GetTarget() != null)
        {
            ((WrappedTargetAdapter)node).SetTarget(axis.GetTarget());
            return node.NextSibling;
        }
        return node;
    }

    internal override Node RemoveNode()
    {
        return shape;
    }

    internal override NodeFlags3 GetOwner()
    {
        return NodeFlags3.None;
    }
}
