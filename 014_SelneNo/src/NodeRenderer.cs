/// <summary>
/// Renders nodes and their children.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "By design.")]
internal sealed class NodeRenderer
{
    /// <summary>
    /// The render context.
    /// </summary>
    private readonly LazyStreamReader context;

    /// <summary>
    /// Initializes a new instance of the <see cref="NodeRenderer"/> class.
    /// </summary>
    /// <param name="context">The render context.</param>
    public NodeRenderer(LazyStreamReader context)
    {
        this.context = context;
    }

    /// <summary>
    /// Render node to Graphics.
    /// </summary>
    /// <param name="node">GarmenixNode instance.</param>
    public void Render(Aspose.Rendering.GarmenixNode node)
    {
        this.context.Reader().aykx(StringTable.GetString(1522549826));

        this.RenderNode(node);

        this.context.cwjy().bszr();

        this.context.Reader().aykz();
    }

    /// <summary>
    /// Renders the specified node.
    /// </summary>
    /// <param name="node">The node.</param>
    public void RenderNode(Aspose.Rendering.GarmenixNode node)
    {
        this.context.cwjz(node)
            .atre(node, this.context);

        if (node is Aspose.Rendering.GarmenixCompositeNode composite)
        {
            this.RenderChildren(composite);
        }

        this.context.Reader().ayky();
    }

    /// <summary>
    /// Renders the children of the specified composite.
    /// </summary>
    /// <param name="composite">The composite.</param>
    private void RenderChildren(Aspose.Rendering.GarmenixCompositeNode composite)
    {
        for (var i = 0; i < composite.ChildCount(); i++)
        {
            this.RenderNode(composite[i]);
        }
    }
}
