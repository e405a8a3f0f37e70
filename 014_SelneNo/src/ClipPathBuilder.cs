/*
 * Tracks render transforms on a stack while clip states are entered and left, and converts a
 * state's clip geometry into a path. PushState and PopState test the same non-identity condition,
 * so calling them with the same state keeps the stack balanced. PushTransform pushes
 * unconditionally. BuildClipPath reuses one converter, priming it with a colour fill before the
 * clip accepts it.
 */
using System.Collections.Generic;

/// <summary>
/// Tracks render transforms and builds clip paths.
/// </summary>
internal sealed class ClipPathBuilder : IStateStack
{
    private readonly ShapeFillConverter shapeConverter;

    private readonly Stack<TransformMatrix> transformStack = new Stack<TransformMatrix>();

    public ClipPathBuilder()
    {
        shapeConverter = new ShapeFillConverter();
    }

    public Stack<TransformMatrix> GetStateStack() => transformStack;

    public void PushState(IClipState state)
    {
        if (RenderRequirements.HasNonIdentityTransform(state))
        {
            transformStack.Push(state.RenderTransform);
        }
    }

    public void PushTransform(TransformMatrix transform)
    {
        transformStack.Push(transform);
    }

    public void PopState(IClipState state)
    {
        if (RenderRequirements.HasNonIdentityTransform(state))
        {
            transformStack.Pop();
        }
    }

    public PathDocument BuildClipPath(IClipState state)
    {
        if (RenderRequirements.HasClip(state))
        {
            var fill = FillLayer.CreateFromFillType(FillKind.Color);
            
            shapeConverter.SetContext(fill);
            
            state.Clip.Accept(shapeConverter);

            return shapeConverter.GetShape();
        }
        
        // States without a clip yield null.
        return null;
    }
}
