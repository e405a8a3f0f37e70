/*
 * Node in a tree that pairs a Type with a reader and a writer MemberAccessor. The type, parent and
 * children are fixed at construction, while the reader and writer can be replaced later through
 * the internal setters. The children array is stored and returned as given, so callers share the
 * same array.
 */
using System;

internal sealed class TypeAccessorNode
{
    private readonly Type targetType;
    private MemberAccessor reader;
    private MemberAccessor writer;
    private readonly TypeAccessorNode parent;
    private readonly TypeAccessorNode[] children;

    internal TypeAccessorNode(Type type, MemberAccessor reader, MemberAccessor writer, TypeAccessorNode parent, TypeAccessorNode[] children)
    {
        targetType = type;
        SetReader(reader);
        SetWriter(writer);
        this.parent = parent;
        this.children = children;
    }

    public Type GetTargetType()
    {
        return targetType;
    }

    public MemberAccessor GetReader()
    {
        return reader;
    }

    internal void SetReader(MemberAccessor value)
    {
        reader = value;
    }

    public MemberAccessor GetWriter()
    {
        return writer;
    }

    internal void SetWriter(MemberAccessor value)
    {
        writer = value;
    }

    public TypeAccessorNode GetParent()
    {
        return parent;
    }

    public TypeAccessorNode[] GetChildren()
    {
        return children;
    }
}
