using System;

internal sealed class BlendCurveLookup : ValueTypeCache
{
    private static readonly double[] values;

    /// <summary>
    /// Values are stored in rows of 8. For example, hex 3 and p 2 read index 19. An index outside
    /// the table throws IndexOutOfRangeException.
    /// </summary>
    public static double GetCurveValue(int hex, int p)
    {
        double result;
        try
        {
            var num = BlendCurveLookup.values[hex + (p * 8)];

            result = num;
        }
        catch (System.IndexOutOfRangeException)
        {
            throw;
        }

        return result;
    }

    public double ComputeCurveValue(int hex, int index, int length)
    {
        // The three arguments are packed into one key for the cache lookup.
        var triple = new PackedTriple(hex, index, length);
        return (double)this.ResolveValue(triple);
    }
}

internal static class RenderTransformHelper
{
    /// <summary>
    /// Determines whether the node following the given one in its parent has a render transform.
    /// </summary>
    /// <param name="run">The node.</param>
    /// <returns>True if the following node has a render transform.</returns>
    public static bool HasRenderTransform(IClipState run)
    {
        if (run == null)
        {
            throw new System.ArgumentNullException(nameof(run));
        }

        // The cast throws when run is not a SceneNode. The result is false without a CompositeNode
        // parent, for the last child, or when the next sibling is not an IClipState.
        var node = (SceneNode)run;
        var parent = node.GetParent() as CompositeNode;
        if (parent == null)
        {
            return false;
        }

        var next = RenderTransformHelper.FindNextSibling(parent, node) as IClipState;
        if (next != null)
        {
            return next.RenderTransform != null;
        }

        return false;
    }

    /// <summary>
    /// Finds the node that follows the given node in the collection.
    /// </summary>
    /// <param name="collection">The collection.</param>
    /// <param name="node">The node.</param>
    /// <returns>The following node, or null if there is none.</returns>
    private static SceneNode FindNextSibling(CompositeNode collection, SceneNode node)
    {
        for (var i = 0; i < collection.ChildCount(); i++)
        {
            // Children are matched with Equals. If the node is the last child, the search
            // continues without a match.
            if (collection[i].Equals(node))
            {
                if (i < collection.ChildCount() - 1)
                {
                    return collection[i + 1];
                }
            }
        }

        return null;
    }
}
