/*
 * Tracks a stack of Transform2D styles for nested path providers and builds color fill shapes for
 * them. Push and Pop touch the stack only when PathValidator reports a line style for the
 * provider, so they must be paired on the same provider for the stack to stay balanced; PushNode
 * pushes without that check.
 */
using System.Collections.Generic;

internal sealed class LayerCollection : IStateStack
{
    /// <summary>
    /// One renderer serves every CreateColorBrush call, and each call sets its source document anew
    /// before drawing.
    /// </summary>
    private readonly PathRenderer2 renderer;
    private readonly Stack<Transform2D> states = new Stack<Transform2D>();

    public LayerCollection()
    {
        renderer = new PathRenderer2();
    }

    /// <summary>
    /// Returns the live stack, so callers see and can change the same states.
    /// </summary>
    public Stack<Transform2D> GetStates()
    {
        return states;
    }

    public void Push(IPathProvider provider)
    {
        if (PathValidator.HasLineStyle(provider))
        {
            states.Push(provider.GetStyle());
        }
    }

    public void PushNode(Transform2D state)
    {
        states.Push(state);
    }

    public void Pop(IPathProvider provider)
    {
        if (PathValidator.HasLineStyle(provider))
        {
            states.Pop();
        }
    }

    /// <summary>
    /// Returns null when the provider has no fill style; otherwise a new color FillBrush becomes
    /// the renderer's source, the provider's path is passed to the renderer through soq, and the
    /// renderer's target shape is returned.
    /// </summary>
    public VectorFillState CreateColorBrush(IPathProvider provider)
    {
        if (PathValidator.HasFillStyle(provider))
        {
            var brush = FillBrush.Create(FillKind.Color);
            renderer.SetSourceDocument(brush);
            provider.GetPath().soq(renderer);
            return renderer.GetTargetShape();
        }

        return null;
    }
}
