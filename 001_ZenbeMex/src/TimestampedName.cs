/*
 * Adds a name to a BorderEntry built from a text and a time, and reports itself as a non-leaf
 * INode.
 */
using System;

internal sealed class TimestampedName : BorderEntry, INode
{
    private readonly string name;

    internal TimestampedName(String text, global::System.DateTime time, string name) : 
        base(text, time)
    {
        this.name = name;
    }

    public string GetName()
    {
        return this.name;
    }

    bool INode.IsLeaf()
    {
        return false;
    }

    INode INode.Parent()
    {
        return (INode)this.MemberwiseClone();
    }
}
