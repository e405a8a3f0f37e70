/*
 * Abstract base for nodes that carry a name and report a display name and kind. Copies are
 * memberwise and made by CloneShallow, which ICloneable.Clone also calls.
 */
using System;

internal abstract class CloneableNode : ICloneable
{
    private string name;

    protected CloneableNode() : base()
    {
    }

    public abstract string GetDisplayName();

    public abstract int GetKind();

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public virtual CloneableNode CloneShallow()
    {
        return MemberwiseClone() as CloneableNode;
    }

    object ICloneable.Clone()
    {
        return this.CloneShallow();
    }
}
