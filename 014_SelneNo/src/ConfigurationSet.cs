using System.Collections.Generic;

[Tag]
internal sealed partial class ConfigurationSet : EntityWithChildren
{
    /// <summary>
    /// The entries
    /// </summary>
    private List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationSet"/> class.
    /// </summary>
    public ConfigurationSet()
    {
        // Registers four value columns on this object under group codes 90, 70, 71 and 72.
        SetStyleRef(ObjectType.RASTERVARIABLES);

        // The entry list starts empty, not null.
        SetEntries(new List<KeyValuePair<CadGroupCode, ValueDescriptorBase>>());

        // All four columns are registered with the same decoded name. The casts require the
        // factory to return an IntProperty for Cad090 and a ShortProperty for the Cad07x codes,
        // otherwise InvalidCastException is thrown.
        bbbe = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, StringDecoder.DecodeString(312962568));
        bbbf = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject)this, StringDecoder.DecodeString(312962568));
        bbbg = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, (DxfObject)this, StringDecoder.DecodeString(312962568));
        bbbh = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, (DxfObject)this, StringDecoder.DecodeString(312962568));
    }

    /// <summary>
    /// get the entries
    /// </summary>
    public List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// set the entries
    /// </summary>
    public void SetEntries(List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> value)
    {
        entries = value;
    }

    /// <summary>
    /// get the integer option
    /// </summary>
    public int GetIntOption()
    {
        // The option accessors read and write the column objects registered in the constructor.
        // They hold no separate copy of the values.
        return bbbe.Value;
    }

    /// <summary>
    /// set the integer option
    /// </summary>
    public void SetIntOption(int value)
    {
        bbbe.Value = value;
    }

    /// <summary>
    /// get the first short option
    /// </summary>
    public short GetFirstShortOption()
    {
        return bbbf.Value;
    }

    /// <summary>
    /// set the first short option
    /// </summary>
    public void SetFirstShortOption(short value)
    {
        bbbf.Value = value;
    }

    /// <summary>
    /// get the second short option
    /// </summary>
    public short GetSecondShortOption()
    {
        return bbbg.Value;
    }

    /// <summary>
    /// set the second short option
    /// </summary>
    public void SetSecondShortOption(short value)
    {
        bbbg.Value = value;
    }

    /// <summary>
    /// get the third short option
    /// </summary>
    public short GetThirdShortOption()
    {
        return bbbh.Value;
    }

    /// <summary>
    /// set the third short option
    /// </summary>
    public void SetThirdShortOption(short value)
    {
        bbbh.Value = value;
    }
}
