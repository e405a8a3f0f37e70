/*
 * Static predicates over the node of a ClipSource. A source has content when its node is present
 * and not empty, or when the node is a GarmenixCompositeNode with at least one child.
 */
using Aspose.Rendering;

internal sealed class ContentChecks
{
    public ContentChecks()
    {
    }

    public static bool HasContent(ClipSource source)
    {
        return HasVisibleNode(source) || HasCompositeChildren(source);
    }

    public static bool HasVisibleNode(ClipSource source)
    {
        // GetNode is called twice; the && short-circuit keeps IsEmpty from running on a null node.
        return (source.GetNode() != null) && (!(source.GetNode()).IsEmpty());
    }

    /// <summary>
    /// A null node fails the type pattern, so the result is false rather than an exception.
    /// </summary>
    public static bool HasCompositeChildren(ClipSource source)
    {
        // A node that is not a composite has no children.
        return (source.GetNode() is GarmenixCompositeNode composite) && (composite.ChildCount() != 0);
    }

    public static bool HasPathData(GarmenixPath path)
    {
        return ((path.GetSegments() != null) || (path.GetSegments() != null));
    }
}
