/*
 * Holds a required ItemKey2 and an optional DocumentHandleBase and turns them into an ItemList2 of
 * one or two elements. The factory methods accept an existing NodePair, any other object, or a
 * ValueSource2. All paths except the public constructors go through the private list constructor,
 * which accepts one or two items.
 */
using System;

internal sealed class NodePair : DocumentHandleBase
{
    private readonly ItemKey2 primary;
    private readonly DocumentHandleBase secondary;

    private NodePair(ValueList2 args)
    {
        int argsLen = args.Count;
        // Lists of 0 items or more than 2 are rejected, and the message carries the actual count.
        if (argsLen < 1 || argsLen > 2)
            throw new ArgumentException(StringTable.GetString(1246002690) + argsLen, StringTable.GetString(1246088955));

        // Mandatory ---

        primary = ItemKey2.FromObject(args[0]);

        // Optional ---

        if (args.Count > 1)
            secondary = args[1];
    }

    public NodePair(ItemKey2 primary) : this(primary, null)
    {
    }

    public NodePair(ItemKey2 primary, DocumentHandleBase secondary)
    {
        // A null primary throws at once, so a pair built through this constructor always has a
        // primary.
        this.primary = primary ?? throw new ArgumentNullException(StringTable.GetString(1246088944));
        this.secondary = secondary;
    }

    public static NodePair FromObject(object obj)
    {
        // null gives null rather than an exception, and an existing NodePair is returned as is
        // rather than rebuilt.
        if (obj == null)
            return null;

        NodePair asPair = obj as NodePair;
        if (asPair != null)
            return asPair;

        return new NodePair(ValueList2.GetInstance(obj));
    }

    public static NodePair FromHandle(ValueSource2 source, bool isExplicit)
    {
        return new NodePair(ValueList2.GetInstance(source, isExplicit));
    }

    public static NodePair FromRange(ValueSource2 source, bool isExplicit)
    {
        return new NodePair(ValueList2.GetTaggedInstance(source, isExplicit));
    }

    public ItemKey2 GetPrimary()
    {
        return primary;
    }

    public DocumentHandleBase GetSecondary()
    {
        return secondary;
    }

    public override Asn1Object GetDataHandle()
    {
        if (secondary != null)
            return new ItemList2((DocumentHandleBase) primary, secondary);

        return new ItemList2((DocumentHandleBase) primary);
    }
}
