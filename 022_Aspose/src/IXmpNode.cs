/*
 * XMP tree node with lists of children and attributes, a string value, a method that adds a child,
 * and a qualifier.
 */
using System;
using System.Collections.Generic;

internal interface IXmpNode {
    List<IXmpNode> Children {
        get;
    }
    List<IXmpNode> Attributes {
        get;
    }
    String GetValue();
    void SetValue(String value);
    /// <summary>
    /// Returns an IXmpNode after adding the child.
    /// </summary>
    IXmpNode AddChild(IXmpNode child);
    String GetQualifier();
}
