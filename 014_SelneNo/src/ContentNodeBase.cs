/*
 * Base for numbered output objects. Each node takes a fresh object index from its RenderContext2
 * when constructed, and a node whose GetKind is not None also gets a resource label. Subclasses
 * write themselves through Write and can get a per-object encryption key from GetHandle.
 */
using System;

internal abstract class ContentNodeBase
{
    protected RenderContext2 context;

    protected string label;

    private readonly int index;

    protected ContentNodeBase(RenderContext2 context)
    {
        this.context = context;
        index = context.AllocateObjectIndex();
        // GetKind is virtual and runs here before a subclass constructor body, so overrides must
        // not depend on subclass fields.
        if (HasKind())
        {
            label = BuildLabel();
        }
    }

    internal RenderContext2 GetContext()
    {
        return context;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal string DescribeIndex()
    {
        return string.Format(StringDecoder.DecodeString(312803366), index);
    }

    internal bool HasKind()
    {
        return GetKind() != ResourceKind.None;
    }

    internal string GetLabel()
    {
        return label;
    }

    [PortingHint(true)]
    public abstract void Write(IndexWriter writer);

    internal virtual ResourceKind GetKind()
    {
        return ResourceKind.None;
    }

    protected virtual string BuildLabel()
    {
        if (!HasKind())
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312803384));
        }

        string result = label;
        if (result != null)
        {
            return result;
        }

        // The number is the registry's current count for this kind plus one, so 3 existing
        // resources give 4.
        return string.Format(StringDecoder.DecodeString(312637993), ResourceRegistry.GetResourceName(GetKind()), context.GetResourceRegistry().CountResources(GetKind()) + 1);
    }

    protected KeyedEncryptor GetHandle()
    {
        if (!context.GetOptions().IsEncryptionEnabled())
        {
            return null;
        }

        return context.GetSecurityHandler().GetObjectKey(GetIndex(), 0);
    }
}
