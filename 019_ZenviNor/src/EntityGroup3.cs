/*
 * Holds an ordered list of child segments and writes them after a fixed big-endian Int32 tag and
 * the child count. GetRecordCount sizes the group from its own header, those two 4-byte fields,
 * and each child's count without its header.
 */
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class EntityGroup3 : ContainerSegment
{
    private readonly List<ContainerSegment> children = new List<ContainerSegment>();

    public EntityGroup3(CadName name) : base(name)
    {
    }

    public override int GetPayloadSize()
    {
        return 1449938035;
    }

    public int ChildCount()
    {
        int count = 0;
        if (GetChildren() != null)
        {
            count = GetChildren().Length;
        }

        return count;
    }

    public ContainerSegment[] GetChildren()
    {
        // Returns a copy, so changing the returned array does not change the stored children.
        return children.ToArray();
    }

    public void SetChildren(ContainerSegment[] value)
    {
        // A null array leaves the group empty.
        children.Clear();
        if (value != null)
            children.AddRange(value);
    }

    public override int GetRecordCount()
    {
        int size = 0;
        size += GetHeader().GetSize();
        size += 4;
        size += 4;
        foreach (ContainerSegment child in children)
        {
            // Subtracting the child's header size counts each child by its body only; a child of
            // 20 with an 8-byte header adds 12.
            size += child.GetRecordCount() - child.GetHeader().GetSize();
        }

        return size;
    }

    protected override void WriteContent(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1449938035));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(ChildCount()));
        for (int index = 0; index < ChildCount(); index++)
        {
            GetChildren()[index].Parse(stream);
        }
    }
}
