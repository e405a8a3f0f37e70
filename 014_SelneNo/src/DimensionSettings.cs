/*
 * Holds an entity's name, count, flags and width as column properties, each registered under its
 * own group code, along with a list of child entity readers. The get and set accessors read and
 * write those properties' values directly, so any change is visible through the registered
 * columns. Accept sends visitors to VisitRecord85.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class DimensionSettings : EntityWithChildren
{
    /// <summary>
    /// Child readers are kept apart from the registered columns, so they are not among the
    /// registered properties.
    /// </summary>
    private List<CadEntityReader> entries;

    public DimensionSettings()
    {
        // Each property is created and registered against this entity. The cast throws
        // InvalidCastException if the factory returns another property type for that group code.
        nameSetting = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, this, StringDecoder.DecodeString(312964152));
        countSetting = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964152));
        flagsSetting = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964152));
        widthSetting = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312964152));
        entries = new List<CadEntityReader>();

        // The style reference is set after every column is registered and the list is created.
        SetStyleRef(ObjectType.DIMASSOC);
    }

    public List<CadEntityReader> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Stores the caller's list itself rather than a copy, so later changes by the caller show
    /// here. Null is stored as given.
    /// </summary>
    public void SetEntries(List<CadEntityReader> value)
    {
        entries = value;
    }

    public string GetName()
    {
        return nameSetting.Value;
    }

    public void SetName(string value)
    {
        nameSetting.Value = value;
    }

    public int GetCount()
    {
        return countSetting.Value;
    }

    public void SetCount(int value)
    {
        countSetting.Value = value;
    }

    public short GetFlags()
    {
        return flagsSetting.Value;
    }

    public void SetFlags(short value)
    {
        flagsSetting.Value = value;
    }

    public short GetWidth()
    {
        return widthSetting.Value;
    }

    public void SetWidth(short value)
    {
        widthSetting.Value = value;
    }

    /// <summary>
    /// Double dispatch: the visitor's record-specific overload receives this instance.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord85(this);
    }
}
