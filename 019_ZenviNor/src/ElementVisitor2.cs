/// <summary>
/// Walks a node tree depth-first, writing each node through the handler its context picks before
/// visiting its children, and reports progress once per node after its subtree is done; Process
/// wraps the walk in begin and end progress calls and writes the scope's entries only once the
/// whole tree has been visited.
/// </summary>
internal sealed class ElementVisitor2
{
    private StreamRenderContext context;

    public ElementVisitor2(StreamRenderContext context)
    {
        this.context = context;
    }

    public void Process(NodeBase5 node)
    {
        context.GetLayerRenderer().BeginProgress(ResourceStrings2.GetString(-922771641));
        VisitNode(node);
        context.GetScope().WriteEntries();
        context.GetLayerRenderer().EndProgress();
    }

    public void VisitNode(NodeBase5 node)
    {
        ContainerElement container = null;
        context.FindHandler(node).WriteTo(node, context);
        if (node is ContainerElement containerNode)
        {
            container = containerNode;
        }

        if (container != null)
        {
            VisitChildren(container);
        }

        context.GetLayerRenderer().ReportProgress();
    }

    private void VisitChildren(ContainerElement container)
    {
        for (int index = 0; index < container.ChildCount(); index++)
        {
            VisitNode(container[index]);
        }
    }
}
