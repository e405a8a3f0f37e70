using System;
using System.Xml;

/// <summary>
/// Xml named item class.
/// </summary>
internal sealed class XmlNamedItem : ChildElementNode
{
    /// <summary>
    /// The key
    /// </summary>
    private string key;

    /// <summary>
    /// The kind
    /// </summary>
    private string kind;

    /// <summary>
    /// The key attribute name
    /// </summary>
    String defaultKeyName = ResourceStrings2.GetString(-923391418);

    /// <summary>
    /// The kind attribute name
    /// </summary>
    String defaultKindName = ResourceStrings2.GetString(-923393841);

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlNamedItem"/> class.
    /// </summary>
    /// <param name="node">The node.</param>
    internal XmlNamedItem(XmlElement node) : base(node)
    {
        if (node == null)
        {
            return;
        }

        // Each attribute is read only when it is present, so a missing key or kind stays null.
        if (node.Attributes[defaultKeyName] != null)
        {
            SetKey(node.Attributes[defaultKeyName].Value);
        }

        if (node.Attributes[defaultKindName] != null)
        {
            SetKind(node.Attributes[defaultKindName].Value);
        }
    }

    /// <summary>
    /// Gets the key.
    /// </summary>
    /// <returns></returns>
    internal string GetKey()
    {
        return key;
    }

    /// <summary>
    /// Sets the key.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetKey(string value)
    {
        this.key = value;
    }

    /// <summary>
    /// Gets the kind.
    /// </summary>
    /// <returns></returns>
    internal string GetKind()
    {
        return this.kind;
    }

    /// <summary>
    /// Sets the kind.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetKind(string value)
    {
        this.kind = value;
    }


    /// <summary>
    /// Applies the visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void Apply(ObjectVisitor visitor)
    {
        // A null visitor ends the walk at this item without an error.
        if (visitor == null)
        {
            return;
        }
        // The visitor sees this item before its children, which gives a depth-first pre-order
        // walk.
        visitor.Visit(this);

        foreach (ChildElementNode node in GetChildren())
        {
            node.Apply(visitor);
        }
    }
}
