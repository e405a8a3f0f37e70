[TagAttribute]
internal sealed partial class LayerEntity : DwgObjectBase
{
    /// <summary>
    /// Each column is created and registered with this entity under a group code, and every call
    /// passes the same decoded string. A cast throws InvalidCastException if the created column is
    /// not of the field's type.
    /// </summary>
    public LayerEntity()
    {
        // Group codes map to fields as follows: Cad002 is name, Cad070 is flags, Cad062 is color
        // id, Cad420 is line style, Cad006 is line type name, Cad290 is plot flag, Cad370 is line
        // weight, Cad390 is plot style, Cad347 is material and Cad348 is transparency.
        nameField = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312965348));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad005, this, StringDecoder.DecodeString(312965348));
        flagsField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312965348));
        colorIdField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, StringDecoder.DecodeString(312965348));
        lineStyleField = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad420, this, StringDecoder.DecodeString(312965348));
        lineTypeNameField = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad006, this, StringDecoder.DecodeString(312965348));
        plotFlagField = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312965348));
        lineWeightField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad370, this, StringDecoder.DecodeString(312965348));
        plotStyleField = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad390, this, StringDecoder.DecodeString(312965348));
        materialField = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad347, this, StringDecoder.DecodeString(312965348));
        transparencyField = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad348, this, StringDecoder.DecodeString(312965348));
    }

    /// <summary>
    /// The setter only swaps the field. The constructor's registration is not repeated for the new
    /// object.
    /// </summary>
    public IntProperty LineStyle
    {
        get { return lineStyleField; }
        set { lineStyleField = value; }
    }

    /// <summary>
    /// This accessor reads and writes the stored column's Value, so the column object registered by
    /// the constructor stays in place.
    /// </summary>
    public short ColorId
    {
        get { return colorIdField.Value; }
        set { colorIdField.Value = value; }
    }

    public short Flags
    {
        get { return flagsField.Value; }
        set { flagsField.Value = value; }
    }

    public string LineTypeName
    {
        get { return lineTypeNameField.Value; }
        set { lineTypeNameField.Value = value; }
    }

    public ShortProperty LineWeight
    {
        get { return lineWeightField; }
        set { lineWeightField = value; }
    }

    public StringProperty Transparency
    {
        get { return transparencyField; }
        set { transparencyField = value; }
    }

    public StringProperty MaterialHanlde
    {
        get { return materialField; }
        set { materialField = value; }
    }

    /// <summary>
    /// Name goes through nameField, the column registered under Cad002.
    /// </summary>
    public string Name
    {
        get { return nameField.Value; }
        set { nameField.Value = value; }
    }

    public BoolProperty PlotFlag
    {
        get { return plotFlagField; }
        set { plotFlagField = value; }
    }

    public StringProperty PlotStyleHandle
    {
        get { return plotStyleField; }
        set { plotStyleField = value; }
    }
}
