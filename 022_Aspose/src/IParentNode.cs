/*
 * XMP node that appends children, finds a child's value by name, and reports whether it has
 * children.
 */
using System;

internal interface IParentNode : IXmpNode {
    void AppendChild(IXmpNode child);
    String FindChildValue(String name);
    Boolean HasChildren();
}
