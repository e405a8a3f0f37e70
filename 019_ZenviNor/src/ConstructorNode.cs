/*
 * Models a named constructor node in a JSON node tree, holding an ordered list of child nodes. The
 * name can be supplied at creation, copied from another node, or set later. Serialization writes
 * the name, then each child in list order, then a closing call on the target. Equality and hashing
 * combine the name with base-class results for the children. The integer indexer forwards reads
 * and writes to base-class helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class ConstructorNode : JsonNode
{
    /// <summary>
    /// Null after the parameterless constructor; the named constructor rejects null and empty, but
    /// SetName and CopyFrom accept any value.
    /// </summary>
    private string name;
    /// <summary>
    /// Backing list returned by the child-items override, so base-class code and this class work on
    /// the same instance.
    /// </summary>
    private readonly System.Collections.Generic.List<Node4> children = new System.Collections.Generic.List<Node4>();

    // Constructor
    public ConstructorNode()
    {
    }

    // Copy constructor
    internal ConstructorNode(ConstructorNode source, DesignModeState state)
        : base(source, state)
    {
        // Only the name is taken here; the base constructor receives the source and state for
        // everything else.
        name = source.GetName();
    }

    // Constructor with name
    public ConstructorNode(string name)
    {
        // Both checks run before the field is assigned, so a failed construction never stores an
        // invalid name.
        if (name == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-922957764));
        if (name.Length == 0)
            throw new System.ArgumentException(ResourceStrings2.GetString(-922957823), ResourceStrings2.GetString(-922957335));

        this.name = name;
    }

    // Override to get child items
    [System.Runtime.CompilerServices.SpecialName]
    protected override System.Collections.Generic.IList<Node4> __nd43c6414b65feea01c897f7b()
    {
        return children;
    }

    /// <summary>
    /// A null item gives -1 without searching; otherwise the result is the index that
    /// ArrayHelpers.IndexOfReference finds in the children list.
    /// </summary>
    internal override int __na62b7461366d1389bfed2485(Node4 item)
    {
        if (item == null)
            return -1;

        return ArrayHelpers.IndexOfReference<Node4>(children, item);
    }

    internal override void CopyFrom(object value, TransformOptions options)
    {
        var source = value as ConstructorNode;
        // A value that is not a ConstructorNode is ignored silently rather than rejected.
        if (source == null)
            return;

        // A source with a null name leaves this node's current name unchanged; the copy through
        // dlry still runs.
        if (source.GetName() != null)
            SetName(source.GetName());

        dlry(this, source, options);
    }

    // Get name
    public string GetName()
    {
        return name;
    }

    // Set name
    public void SetName(string name)
    {
        this.name = name;
    }

    public override NodeKind5 Type
    {
        get
        {
            return NodeKind5.Constructor;
        }
    }

    internal override bool __nfac22674c46cb43593dae540(Node4 other)
    {
        var node = other as ConstructorNode;
        if (node != null)
        {
            // Names are compared with string equality, so two null names match; only then is dlrh
            // asked about the rest.
            if (name == node.GetName())
                return dlrh(node);
        }

        return false;
    }

    internal override Node4 Clone(DesignModeState state = null)
    {
        return new ConstructorNode(this, state);
    }

    public override void WriteTo(ConversionTarget target, params ConverterBase2[] converters)
    {
        // The opening call with the name must come before the children and the closing call after
        // them; changing this order breaks the written structure.
        target.__n77b2c4ea3e238ddcde7639e2(name);

        int count = children.Count;
        for (int i = 0; i < count; i++)
        {
            children[i].WriteTo(target, converters);
        }

        target.__naa226b33a163de70f7b93201();
    }

    public override Node4 this[object key]
    {
        get
        {
            ArgumentGuard2.ThrowIfNull(key, ResourceStrings2.GetString(-923350111));
            int index;
            // Only a boxed int passes; a long, a string or any other key type throws, so key 2
            // reaches the getter helper as index 2 but 2L does not.
            if (key is int)
            {
                index = (int)key;
            }
            else
            {
                throw new System.ArgumentException(StringHelpers.Format(ResourceStrings2.GetString(-922957314), System.Globalization.CultureInfo.InvariantCulture, Guard.FormatObject(key)));
            }
            return __n5b7c2dffa5506867817587fe(index);
        }
        set
        {
            ArgumentGuard2.ThrowIfNull(key, ResourceStrings2.GetString(-923350111));
            int index;
            if (key is int)
            {
                index = (int)key;
            }
            else
            {
                throw new System.ArgumentException(StringHelpers.Format(ResourceStrings2.GetString(-922957412), System.Globalization.CultureInfo.InvariantCulture, Guard.FormatObject(key)));
            }
            __n4bd78dc3469e599728962098(index, value);
        }
    }

    internal override int GetHashCode()
    {
        int hash = name != null ? name.GetHashCode() : 0;
        // A null name contributes 0, so the hash then equals the dlrw result alone.
        return hash ^ dlrw();
    }
}
