/// <summary>
/// Painter that copies the width and height of the first shape among its source nodes onto the
/// first shape in the painted range. Nothing changes if either side has no shape.
/// </summary>
internal sealed class ShapeSizeCopier : IPainter
{
    private readonly System.Collections.Generic.IEnumerable<ZenbeMex.Node> sourceNodes;

    internal ShapeSizeCopier(System.Collections.Generic.IEnumerable<ZenbeMex.Node> sourceNodes)
    {
        this.sourceNodes = sourceNodes;
    }

    void IPainter.Paint(NodeRange range)
    {
        // The source nodes are searched again on every Paint call.
        ZenbeMex.Drawing.Shape source = ShapeSizeCopier.FindShape(this.sourceNodes);
        ZenbeMex.Drawing.Shape target = ShapeSizeCopier.FindShape(range);
        if (source is not null && target is not null)
        {
            target.SetWidth(source.Width);
            target.SetHeight(source.Height);
        }
    }

    private static ZenbeMex.Drawing.Shape FindShape(System.Collections.Generic.IEnumerable<ZenbeMex.Node> nodes)
    {
        System.Collections.Generic.IEnumerator<ZenbeMex.Node> enumerator = nodes.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ZenbeMex.Node node = enumerator.Current;
                // Stops at the first Shape-typed node, so any later shapes are ignored.
                if (node.NodeType == ZenbeMex.NodeType.Shape)
                {
                    return (ZenbeMex.Drawing.Shape)node;
                }
            }
        }
        finally
        {
            // The finally block disposes the enumerator even when the method returns early from
            // inside the loop.
            System.IDisposable disposable = (System.IDisposable)enumerator;
            if (disposable is not null)
            {
                disposable.Dispose();
            }
        }
        return null;
    }
}
