/*
 * Builds a dinf box whose only child is a ListRecord read from the reader in the constructor.
 * SetChildren can later replace that child list, and GetDescription yields just the box type.
 */
using System.Collections.Generic;

internal sealed class DataInformationBox : Box
{
    private ListRecord listRecord;

    private List<Box> children;

    public DataInformationBox(BitStreamReader reader, ulong size)
        : base(global::BoxType.dinf, size)
    {
        listRecord = new ListRecord(reader);
        SetChildren(new List<Box> { listRecord });
    }

    public string GetDescription()
    {
        return $"{BoxType}";
    }

    public List<Box> GetChildren()
    {
        return children;
    }

    public void SetChildren(List<Box> value)
    {
        children = value;
    }
}
