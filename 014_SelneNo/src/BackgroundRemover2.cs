/*
 * Applies background removal to a node at render time, using the settings given at construction or
 * a default settings object.
 */
using SelneNo;
using Aspose.Rendering;

/// <summary>
/// Node renderer that removes the background of a node.
/// </summary>
internal sealed class BackgroundRemover2 : INodeRenderer
{
    private RemoveBackgroundSettings settings;
    public BackgroundRemover2(RemoveBackgroundSettings value)
    {
        this.settings = value;
    }

    public BackgroundRemover2() :
        this(new RemoveBackgroundSettings())
    {
    }

    public void RenderNode(GarmenixNode node, RectangleF bounds, Transform2D transform)
    {
        var value = settings.CopySettings();
        // Bounds already set in the settings take priority, and the render bounds fill in only
        // when none are set.
        if (!value.Bounds.HasValue)
            value.Bounds = bounds;
        var filter = new BackgroundRemover();
        filter.Run(node, value);
    }
}
