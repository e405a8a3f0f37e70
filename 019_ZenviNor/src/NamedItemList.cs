/*
 * A U3D node tagged NodeLightU3D at construction. WriteCore and BuildCore share the same field
 * order: the deoa string, a 32-bit entry count, that many NamedMatrixEntry values, then the label.
 */
using System;

internal sealed class NamedItemList : TreeNode9
{
    private string label;

    public NamedItemList(U3dScene scene)
        : base(scene)
    {
        SetInfo(U3dBlockType.NodeLightU3D);
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    protected override void WriteCore(ArithmeticBitReader reader)
    {
        // Entries read here are appended to the existing attributes list, which is not cleared
        // first.
        reader.ReadString(out deoa);
        reader.ReadUInt32(out uint count);
        // A count of zero reads no entries and goes straight to the label.
        while (count > 0)
        {
            NamedMatrixEntry entry = default(NamedMatrixEntry);
            entry.Read(reader);
            GetAttributes().Add(entry);
            count--;
        }
        reader.ReadString(out label);
    }

    protected override void BuildCore(RangeEncoder writer)
    {
        writer.WriteString(deoa);
        // The count written is the current size of the attributes list, so it always matches the
        // entries written after it.
        writer.WriteUInt32((uint)GetAttributes().Count);
        foreach (NamedMatrixEntry entry in GetAttributes())
        {
            entry.Write(writer);
        }
        writer.WriteString(label);
    }
}
