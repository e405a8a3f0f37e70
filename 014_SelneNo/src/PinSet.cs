[Tag]
internal partial class PinSet : ActionContainer
{
    /// <summary>
    /// Registers five columns with ColumnFactory, all with the same decoded name argument and told
    /// apart by group codes Cad092, Cad301, Cad093, Cad302 and Cad280. Each returned object is kept
    /// cast to its property type, so a different type returned for a code would throw
    /// InvalidCastException.
    /// </summary>
    public PinSet()
    {
        firstPort = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, (DxfObject)this, StringDecoder.DecodeString(312962025));
        firstLabel = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad301, (DxfObject)this, StringDecoder.DecodeString(312962025));
        secondPort = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject)this, StringDecoder.DecodeString(312962025));
        secondLabel = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad302, (DxfObject)this, StringDecoder.DecodeString(312962025));
        settings = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject)this, StringDecoder.DecodeString(312962025));
    }

    public IntProperty GetFirstPort()
    {
        return firstPort;
    }

    /// <summary>
    /// The setters only swap the field; unlike the constructor, they do not register the new
    /// property with ColumnFactory.
    /// </summary>
    public void SetFirstPort(IntProperty value)
    {
        firstPort = value;
    }

    public StringProperty GetFirstLabel()
    {
        return firstLabel;
    }

    public void SetFirstLabel(StringProperty value)
    {
        firstLabel = value;
    }

    public IntProperty GetSecondPort()
    {
        return secondPort;
    }

    public void SetSecondPort(IntProperty value)
    {
        secondPort = value;
    }

    public StringProperty GetSecondLabel()
    {
        return secondLabel;
    }

    public void SetSecondLabel(StringProperty value)
    {
        secondLabel = value;
    }

    public ShortProperty GetSettings()
    {
        return settings;
    }

    public void SetSettings(ShortProperty value)
    {
        settings = value;
    }
}
