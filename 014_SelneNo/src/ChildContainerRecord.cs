/*
 * Container record that holds an ordered list of child records. It writes them after a header of
 * two big-endian 32-bit integers: the constant 1449938035 and the child count. GetMinPayloadSize
 * adds together the handler size, those eight header bytes and each child's size less its own
 * handler size.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Wmf.Objects;

[Configuration(FormatKind.Standard)]
[Label]
internal sealed class ChildContainerRecord : WmfObjectBase
{
    private readonly List<WmfObjectBase> childrenField = new List<WmfObjectBase>();

    [DefaultConstructor]
    private protected ChildContainerRecord()
    {
    }

    public ChildContainerRecord(PrefixedValue value)
        : base(value)
    {
    }

    public override int GetPayloadSize()
    {
        return 1449938035;
    }

    public int GetChildCount()
    {
        int num = 0;
        if (Children != null)
        {
            num = Children.Length;
        }

        return num;
    }

    [Serialized]
    public WmfObjectBase[] Children
    {
        // Returns a fresh copy on each access, so changing the returned array leaves the record
        // unchanged; assigning null clears the list.
        get { return childrenField.ToArray(); }
        set
        {
            childrenField.Clear();
            if (value != null)
            {
                childrenField.AddRange(value);
            }
        }
    }

    public override int GetMinPayloadSize()
    {
        int recordSize = 0;
        recordSize += GetHandler().GetSize();
        recordSize += 4;
        recordSize += 4;

        foreach (WmfObjectBase child in childrenField)
        {
            // Each child's handler size is subtracted, so two children with minimum sizes 20 and
            // 30 and handler size 8 each add 12 + 22 = 34 bytes.
            recordSize += child.GetMinPayloadSize() - child.GetHandler().GetSize();
        }

        return recordSize;
    }

    protected override void ReadPayload(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1449938035));

        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetChildCount()));

        // Children are written in list order, after the count written just above.
        for (int i = 0; i < GetChildCount(); i++)
        {
            Children[i].WritePayload(stream);
        }
    }
}
