/*
 * Wraps one of several string-like BinaryValue2 kinds so it can be named and encoded the same way;
 * Name and GetDataHandle both delegate to the wrapped value. Resolve returns an existing
 * FontSource2 unchanged. Otherwise it tries each candidate kind in turn, wraps the first match,
 * and returns null when none matches.
 */
using System;

/// <exclude/>
internal sealed class FontSource2 : DocumentHandleBase, IEncodableValue, IStringName
{
    readonly BinaryValue2 parent;

    FontSource2(BinaryValue2 parent)
    {
        this.parent = parent;
    }

    public FontSource2(string value)
    {
        // A value built from a plain string is always wrapped as ByteSequence3.
        this.parent = new ByteSequence3(value);
    }

    public static FontSource2 Resolve(DocumentHandleBase sourceParentNode)
    {
        if (sourceParentNode == null)
            throw new ArgumentNullException(StringTable.Get(1246089822));
        var casttable = sourceParentNode as FontSource2;
        if (casttable != null)
            return casttable;

        BinaryValue2 castedItem = CreateCore(sourceParentNode);

        if (castedItem != null)
            return new FontSource2(castedItem);

        return null;
    }

    /// <summary>
    /// The order matters: the first FromElement that returns non-null wins, so earlier kinds take
    /// precedence when several could accept a node.
    /// </summary>
    static BinaryValue2 CreateCore(DocumentHandleBase sourceParentNode)
    {
        BinaryValue2 item = NarrowStringValue.FromElement(sourceParentNode);
        if (item == null)
        {
            item = DateNode.FromElement(sourceParentNode);
            if (item == null)
            {
                item = PlainStringValue.FromElement(sourceParentNode);
                if (item == null)
                {
                    item = ByteSequence3.FromElement(sourceParentNode);
                    if (item == null)
                        item = WideStringValue.FromElement(sourceParentNode);
                }
            }
        }

        return item;
    }

    public string Name()
    {
        return parent.ToStringValue();
    }

    public override Asn1Object GetDataHandle()
    {
        return parent.GetDataHandle();
    }
}
