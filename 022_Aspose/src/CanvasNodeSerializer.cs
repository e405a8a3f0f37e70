using Aspose.Rendering;

/// <summary>
/// Node canvas serializer
/// </summary>
internal sealed class CanvasNodeSerializer : NodeSerializer
{
    /// <summary>
    /// Gets node tag name
    /// </summary>
    protected override string GetTagName()
    {
        return StringTable.DecodeString(2109716789);
    }

    /// <summary>
    /// Checks if handler is compatible with specified node type
    /// </summary>
    /// <param name="node">node to check</param>
    /// <returns>true if the node is a canvas</returns>
    public override bool Accepts(GarmenixNode node)
    {
        return node is GarmenixCanvas;
    }

    /// <summary>
    /// Writes canvas specific properties
    /// </summary>
    /// <param name="node">node to write properties of</param>
    /// <param name="context">Export context</param>
    protected override void WriteContent(GarmenixNode node, StreamBackedSource2 context)
    {
        GarmenixCanvas canvas = node as GarmenixCanvas;
        // Transform, clip path and region are written only when set, so a bare canvas produces no
        // content entries.
        if (((CompositeNodeBase)canvas).GetTransform() != null)
        {
            context.GetCache().ajwz(StringTable.DecodeString(2109716774), ((CompositeNodeBase)canvas).GetTransform());
        }
        if (((CompositeNodeBase)canvas).GetClipPath() != null)
        {
            context.GetCache().ajwy(StringTable.DecodeString(2109623948), (GarmenixNode)((CompositeNodeBase)canvas).GetClipPath());
        }
        if (canvas.afpb() != null) context.GetCache().ajwy(StringTable.DecodeString(2109623995), canvas.afpb());
    }

    /// <summary>
    /// Reads Canvas node
    /// </summary>
    /// <param name="reader">Reader context</param>
    /// <returns>Main Node</returns>
    protected override GarmenixNode CreateNode(NodeValueParser reader)
    {
        var canvas = new GarmenixCanvas();

        AffineMatrix2 transform;
        // Reading uses the same names as writing; a missing entry leaves that property at the new
        // canvas's default.
        if (reader.TryGetMatrix(StringTable.DecodeString(2109716774), out transform))
        {
            canvas.SetTransform(transform);
        }
        GarmenixPath clipPath;
        if (reader.TryGetPath(StringTable.DecodeString(2109623948), out clipPath))
        {
            canvas.SetClipPath(clipPath);
        }
        JumpLink c;
        if (reader.TryGetRegion(StringTable.DecodeString(2109623995), out c))
        {
            canvas.afpb(c);
        }
        return (canvas);
    }
}
