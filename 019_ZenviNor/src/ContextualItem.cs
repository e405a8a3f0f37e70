/// <summary>
/// Base for items bound to a conversion context. Each instance takes the next id from the context
/// when built and, if GetKind returns something other than None, gets a label from the kind's type
/// name and the writer's count of that kind plus one. Subclasses write themselves via WriteTo, and
/// ResolveAccessor yields a cipher block keyed by the item id only when the context is encrypted,
/// otherwise null.
/// </summary>
internal abstract class ContextualItem
{
    protected ContextualItem(ConversionContext context)
    {
        host = context;
        typeIndex = context.NextId();
        // GetKind and BuildLabel are virtual and run here, before any derived constructor body has
        // set its fields.
        if (HasKind())
        {
            label = BuildLabel();
        }
    }

    internal ConversionContext GetContext()
    {
        return host;
    }

    internal int GetTypeIndex()
    {
        return typeIndex;
    }

    internal string FormatIndex()
    {
        return string.Format(ResourceStrings2.GetString(-922781486), (object)typeIndex);
    }

    internal bool HasKind()
    {
        return GetKind() != 0;
    }

    internal string GetLabel()
    {
        return label;
    }

    [Portable(true)]
    public abstract void WriteTo(OffsetTableWriter writer);

    internal virtual ComponentKind2 GetKind()
    {
        return ComponentKind2.None;
    }

    protected virtual string BuildLabel()
    {
        if (!HasKind())
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922781532));
        }
        if (label != null)
        {
            return label;
        }
        return string.Format(ResourceStrings2.GetString(-923346521), (object)ResourceCache4.GetResourceTypeName(GetKind()), (object)(host.GetWriter().CountResources(GetKind()) + 1));
    }

    protected ByteTransformer ResolveAccessor()
    {
        if (!host.GetOptions().IsEncrypted())
        {
            return null;
        }
        DocumentEncryptionHandler handler = host.GetSettings();
        return handler.BuildCipherBlock(GetTypeIndex(), 0);
    }

    protected ConversionContext host;
    protected string label;
    private readonly int typeIndex;
}
