/*
 * Keeps a stack of Transform2 values that PushState and RestoreState grow and shrink in pairs.
 * Serialize turns an entry's content into a GeometryCollection by running one reused HatchBuilder
 * over it as a visitor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class NodeSerializer3 : IStateStack
{
    private readonly HatchBuilder _hatchBuilder;
    private readonly Stack<Transform2> _dwgNodeStack = new Stack<Transform2>();

    public NodeSerializer3()
    {
        this._hatchBuilder = new HatchBuilder();
    }

    [SpecialName] public Stack<Transform2> GetStack() => this._dwgNodeStack;

    public void PushState(IHistoryEntry entry)
    {
        IHistoryEntry historyEntry = entry;
        // RestoreState pops only under this same test. Each RestoreState must match a PushState on
        // an entry that gives the same result, or the stack becomes unbalanced.
        if (!NodeTests.HasUnfinishedChild(historyEntry))
            return;
        this._dwgNodeStack.Push(historyEntry.GetCurrent());
    }

    public void Push(Transform2 transform) => this._dwgNodeStack.Push(transform);

    public void RestoreState(IHistoryEntry entry)
    {
        IHistoryEntry historyEntry = entry;
        if (!NodeTests.HasUnfinishedChild(historyEntry))
            return;
        this._dwgNodeStack.Pop();
    }

    public GeometryCollection Serialize(IHistoryEntry entry)
    {
        if (NodeTests.HasNonZeroCount(entry))
        {
            // A new color fill style becomes the builder's source on each call, before the content
            // is visited.
            FillStyle3 fillStyle = FillStyle3.Create(PaintType.Color);
            this._hatchBuilder.SetSource(fillStyle);
            entry.GetContent().AcceptVisitor(this._hatchBuilder);
            return this._hatchBuilder.GetHatch();
        }
        // Entries that fail the count test give null, not an empty collection.
        return (GeometryCollection) null;
    }
}
