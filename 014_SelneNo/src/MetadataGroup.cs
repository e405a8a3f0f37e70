/*
 * Holds a group record with a string under code 300, shorts under codes 70 and 71, and a list of
 * string properties. The setters change registered column values in place, while SetEntries
 * replaces the list object itself.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class MetadataGroup : EntityWithChildren
{
    /// <summary>
    /// The entries list starts empty rather than null.
    /// </summary>
    public MetadataGroup()
    {
        SetStyleRef(ObjectType.GROUP);
        afqf = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, this, StringDecoder.DecodeString(312963237));
        afqg = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963237));
        afqh = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312963237));
        afqi = new List<StringProperty>();
    }

    public string GetLabel()
    {
        return afqf.Value;
    }

    public void SetLabel(string v)
    {
        afqf.Value = v;
    }


    public short GetLevel()
    {
        return afqg.Value;
    }

    public void SetLevel(short v)
    {
        afqg.Value = v;
    }


    public short GetCode()
    {
        return afqh.Value;
    }

    public void SetCode(short v)
    {
        afqh.Value = v;
    }


    public List<StringProperty> GetEntries()
    {
        return afqi;
    }

    public void SetEntries(List<StringProperty> v)
    {
        afqi = v;
    }

    /// <summary>
    /// Passes itself to the visitor so the visitor's handling for this type runs.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.__n0287f3cdcebac976dff28a38(this);
    }
}
