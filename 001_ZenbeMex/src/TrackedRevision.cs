using System;
using System.ComponentModel;

/// <summary>
/// Revision entry that belongs to a frameset binding state.
/// </summary>
internal sealed class TrackedRevision : BorderEntry, INode
{
    internal TrackedRevision(BindingState frameset)
        : this(frameset, string.Empty, DateTime.MinValue)
    {
    }

    internal TrackedRevision(BindingState frameset, string name, DateTime date)
        : base(name, date)
    {
        mFrameset = frameset;
    }

    /// <summary>
    /// Returns a shallow copy of this entry.
    /// </summary>
    internal TrackedRevision Duplicate()
    {
        // Shallow copy: the duplicate shares the same BindingState instance as this entry.
        return (TrackedRevision)MemberwiseClone();
    }

    internal BindingState GetFrameset()
    {
        return mFrameset;
    }

    public bool IsLeaf
    {
        get { return false; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    INode INode.Parent()
    {
        return Duplicate();
    }

    /// <summary>
    /// Set once at construction and never reassigned.
    /// </summary>
    private readonly BindingState mFrameset;
}
