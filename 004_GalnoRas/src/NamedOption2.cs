/*
 * A named element with no content category that accepts any child, because validation always
 * returns ErrorMessage.Empty. A clone copies its name, node type and attributes.
 */
using System;
using System.Diagnostics;

internal sealed class NamedOption2 : ParentElement
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ElementCategory nodeType;

    public NamedOption2(string name)
    {
        // Names are stored in lower case, so "Option" becomes "option"; a null name throws
        // NullReferenceException here.
        this.name = name.ToLowerInvariant();
        this.nodeType = ElementCategory.None;
    }

    public NamedOption2(string name, ElementCategory nodeType)
    {
        this.name = name.ToLowerInvariant();
        this.nodeType = nodeType;
    }

    public sealed override string GetName() => this.name;

    public sealed override ElementCategory GetNodeType() => this.nodeType;

    protected internal sealed override ElementCategory ContentCategory() => ElementCategory.None;

    public sealed override ErrorMessage ValidateChild<T>(T query) => ErrorMessage.Empty;

    protected internal sealed override CssNodeBase CloneNode()
    {
        NamedOption2 clone = new NamedOption2(this.name, this.nodeType);
        // The clone is built from the already-lowercased name, and then gets this element's
        // attributes.
        AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), (string[])null);
        return clone;
    }
}
