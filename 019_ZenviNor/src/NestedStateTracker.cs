/*
 * Folds the targets of nested shape groups into one shape builder. Entering a group saves the
 * current target on a stack; leaving it transforms that group's target, merges it into the result
 * and restores the saved target.
 */
using System.Collections.Generic;

internal sealed class NestedStateTracker : PathRecordHandler
{
    private readonly Stack<GraphicGroup> targets;
    private ShapeBuilder result;

    public NestedStateTracker()
    {
        targets = new Stack<GraphicGroup>();
    }

    public ShapeBuilder GetResult()
    {
        return this.result;
    }

    /// <summary>
    /// Triggers when node is processing
    /// </summary>
    public override void Add2(ShapeGroup node)
    {
        if (GetTarget() != null)
        {
            targets.Push(this.GetTarget());
        }

        base.Add2(node);
    }

    /// <summary>
    /// Triggers when node is processed
    /// </summary>
    /// <param name="node">The node.</param>
    public override void Remove2(ShapeGroup node)
    {
        // A group without a current transform adds its target untransformed.
        if (node.GetCurrent() != null)
        {
            AffineMatrix7 matrix = GeometryConverters.ToTransform(node.GetCurrent());
            this.GetTarget().Paint(matrix);
        }

        // The first finished target seeds the builder, and every later one is inserted into it.
        if (result == null)
        {
            result = new ShapeBuilder(this.GetTarget());
        }
        else
        {
            result.InsertPath(this.GetTarget());
        }

        if (targets.Count != 0)
        {
            this.SetTarget(targets.Pop());
        }
    }
}
