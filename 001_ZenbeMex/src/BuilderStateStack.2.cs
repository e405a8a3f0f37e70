/*
 * Stack of BuilderState entries whose constructor pushes a null entry, so Current returns null
 * before any state is set. PushEmpty opens a new null level, ReplaceTop swaps only the top entry
 * for a new BuilderState without changing the depth, and Pop removes a level.
 */
using System.Collections.Generic;

internal sealed class BuilderStateStack
{
    private readonly Stack<BuilderState> _states;

    internal BuilderStateStack()
    {
        _states = new Stack<BuilderState>();
        PushEmpty();
    }

    internal void PushEmpty()
    {
        _states.Push(null);
    }

    internal void Pop()
    {
        _states.Pop();
    }

    internal void ReplaceTop(ZenbeMex.DocumentBuilder documentBuilder, BitStream tableBuilder, ResourceLoader3 tileImage, string name, double pointSize, bool sendKeys)
    {
        BuilderState item = new BuilderState(documentBuilder, tableBuilder, tileImage, name, pointSize, sendKeys);
        _states.Pop();
        _states.Push(item);
    }

    internal BuilderState Current()
    {
        return _states.Peek();
    }
}
