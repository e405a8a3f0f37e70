/*
 * Represents one named property node whose only child, at index 0, is its value. SetValue inserts
 * that child the first time and replaces it afterwards through SetChild. Insert refuses a second
 * value, and Append, RemoveAt and Clear always throw, so a value can be replaced but never added
 * to or removed. Equality, hashing and serialization combine the fixed name with the current
 * value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

internal sealed class PropertyNode : JsonNode
{
    /// <summary>
    /// Read by GetValue and GetChildren. SetValue checks it for null to decide between inserting
    /// the first child and replacing the existing one.
    /// </summary>
    internal Node4 valueNode;

    private readonly string propertyName;

    public PropertyNode(PropertyNode other)
        : base(other, (DesignModeState)null)
    {
        // The copy takes its name from the other node's GetText, while the base constructor
        // receives the other node and the state.
        propertyName = other.GetText();
    }

    internal PropertyNode(PropertyNode other, DesignModeState state)
        : base(other, state)
    {
        propertyName = other.GetText();
    }

    internal PropertyNode(string name)
    {
        ArgumentGuard2.ThrowIfNull(name, ResourceStrings2.GetString(-923301175));
        propertyName = name;
    }

    public PropertyNode(string name, object content)
    {
        ArgumentGuard2.ThrowIfNull(name, ResourceStrings2.GetString(-923301175));
        propertyName = name;
        // Content that dlrk accepts is wrapped in a new ArrayNode. Any other content is converted
        // through JsonNode.dlrq before it becomes the value.
        SetValue((!dlrk(content)) ? JsonNode.dlrq(content) : new ArrayNode(content));
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override IList<Node4> GetChildren()
    {
        List<Node4> children = new List<Node4>();
        children.Add(valueNode);
        return children;
    }

    [DebuggerStepThrough]
    public string GetText()
    {
        return propertyName;
    }

    [DebuggerStepThrough]
    public Node4 GetValue()
    {
        return valueNode;
    }

    public void SetValue(Node4 value)
    {
        // A null argument is swapped for the node from JsonValue.azku(), so the slot receives a
        // node instead of staying empty.
        Node4 node = value ?? JsonValue.azku();
        if (valueNode == null)
        {
            // Insert throws once a value exists, which is why only the first assignment takes this
            // path.
            Insert(0, node, false, true);
            return;
        }
        SetChild(0, node);
    }

    internal override Node4 GetChild(int index)
    {
        if (index != 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        return GetValue();
    }

    internal override void SetChild(int index, Node4 node)
    {
        if (index != 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        // When JsonNode.dlrm reports the current and new nodes as matching, the base replacement
        // and the bonc notification are both skipped.
        if (JsonNode.dlrm(GetValue(), node))
        {
            return;
        }
        base.SetChild(0, node);
        ((ArrayMarker)cxiv())?.bonc(this);
    }

    internal override bool Append(Node4 node)
    {
        // Append, RemoveAt and Clear all throw, because the single value slot must stay filled.
        throw new CadLoadException(StringHelpers.Format(ResourceStrings2.GetString(-922956396), CultureInfo.InvariantCulture, typeof(PropertyNode)));
    }

    internal override void RemoveAt(int index)
    {
        throw new CadLoadException(StringHelpers.Format(ResourceStrings2.GetString(-922956396), CultureInfo.InvariantCulture, typeof(PropertyNode)));
    }

    internal override int IndexOf(Node4 node)
    {
        if (node == null)
        {
            return -1;
        }
        if (ReferenceEquals(valueNode, node))
        {
            return 0;
        }
        return -1;
    }

    internal override bool Insert(int index, Node4 node, bool skipCheck, bool copyExtra)
    {
        // Comment nodes are declined by returning false rather than by throwing, unlike a second
        // value.
        if (node != null && node.Type == NodeKind5.Comment)
        {
            return false;
        }
        if (GetValue() != null)
        {
            throw new CadLoadException(StringHelpers.Format(ResourceStrings2.GetString(-922956423), CultureInfo.InvariantCulture, typeof(PropertyNode)));
        }
        // The index is forced to 0 and skipCheck to false, whatever the caller passed.
        return base.Insert(0, node, false, copyExtra);
    }

    internal override bool Contains(Node4 node)
    {
        return ReferenceEquals(GetValue(), node);
    }

    internal override void LoadFrom(object source, TransformOptions options)
    {
        // Only a non-null value whose Type is not Null is copied. A null source or a Null-typed
        // value leaves the current value unchanged.
        Node4 value = (source as PropertyNode)?.GetValue();
        if (value != null && value.Type != NodeKind5.Null)
        {
            SetValue(value);
        }
    }

    internal override void Clear()
    {
        throw new CadLoadException(StringHelpers.Format(ResourceStrings2.GetString(-922956396), CultureInfo.InvariantCulture, typeof(PropertyNode)));
    }

    internal override bool DeepEquals(Node4 node)
    {
        PropertyNode other = node as PropertyNode;
        // Names must match exactly (ordinal string equality) before the comparison is passed to
        // dlrh.
        if (other != null && propertyName == other.GetText())
        {
            return dlrh(other);
        }
        return false;
    }

    internal override Node4 CloneWith(DesignModeState state)
    {
        return new PropertyNode(this, state);
    }

    public override NodeKind5 Type
    {
        [DebuggerStepThrough]
        get
        {
            return NodeKind5.Property;
        }
    }

    public override void WriteTo(ConversionTarget target, params ConverterBase2[] converters)
    {
        // The name is written first. Then either the value writes itself, or, when there is no
        // value, the target's other method is called in its place.
        target.__na982b471b7c6898c246a0e19(propertyName);
        Node4 value = GetValue();
        if (value != null)
        {
            value.WriteTo(target, converters);
            return;
        }
        target.__n3586a271d3f32b295a6e02d8();
    }

    internal override int GetHashCode()
    {
        int hash = propertyName.GetHashCode();
        Node4 value = GetValue();
        int valueHash = value != null ? value.GetHashCode() : 0;
        // A missing value contributes 0, so the hash is just the name's hash. For example, name
        // hash 5 with value hash 3 gives 6.
        return hash ^ valueHash;
    }
}
