/// <summary>
/// Holds a scene node's outline, fill, shadow, parent link, opacity and transform behind plain
/// getters and setters. A static counter gives each instance a depth equal to the number of nodes
/// created before it, starting at 0.
/// </summary>
internal sealed class SceneNode
{
    private static int instanceCounter;

    private RoundedPoint2D outline = null;

    private RoundedPoint2D fill = null;

    private RoundedPoint2D shadow = null;

    private SceneNode parent = null;

    private double opacity = 0d;

    private MeshCorner transform;

    private int depth = 0;

    internal SceneNode()
    {
        // The counter spans all instances, so construction order decides depth: the third node
        // created gets 2. SetDepth is private, so depth cannot change afterwards.
        int current = instanceCounter;
        instanceCounter = current + 1;
        SetDepth(current);
    }

    internal RoundedPoint2D GetOutline()
    {
        return outline;
    }

    internal void SetOutline(RoundedPoint2D value)
    {
        outline = value;
    }

    internal RoundedPoint2D GetFill()
    {
        return fill;
    }

    internal void SetFill(RoundedPoint2D value)
    {
        fill = value;
    }

    internal RoundedPoint2D GetShadow()
    {
        return shadow;
    }

    internal void SetShadow(RoundedPoint2D value)
    {
        shadow = value;
    }

    internal SceneNode GetParent()
    {
        return parent;
    }

    internal void SetParent(SceneNode value)
    {
        parent = value;
    }

    internal double GetOpacity()
    {
        return opacity;
    }

    internal void SetOpacity(double value)
    {
        opacity = value;
    }

    internal MeshCorner GetTransform()
    {
        return transform;
    }

    internal void SetTransform(MeshCorner value)
    {
        transform = value;
    }

    internal int GetDepth()
    {
        return depth;
    }

    private void SetDepth(int value)
    {
        depth = value;
    }
}
