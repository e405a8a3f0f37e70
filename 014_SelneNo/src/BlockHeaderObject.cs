[Tag]
internal sealed partial class BlockHeaderObject : DwgObjectBase
{
    private ValueDescriptorBase extendedNameField;
    private ValueDescriptorBase extendedValueField;

    public BlockHeaderObject()
    {
        // The same decoded name is passed to every registered column below.
        string name = StringDecoder.DecodeString(312965439);
        // Each registered column is created for its group code and registered with this object,
        // then cast to the property type the accessors expect; a factory result of another type
        // throws InvalidCastException here.
        blockNameField = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, name);
        hardPointerToLayout = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, name);
        insertionUnitsField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, name);
        explodabilityField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, name);
        scalabilityField = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, name);
        // Unlike the others, the preview column is created as optional and is not registered with
        // this object.
        previewDataField = (BinaryAttribute)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad310, AttributeFlag.Optional);
        // The preview data starts as an empty array, so BitmapPreviewData returns an empty array
        // rather than null until it is assigned.
        previewDataField.Data = new byte[0];
        // The extended name and value fields are registered but kept as the base descriptor type,
        // with no accessor of their own.
        extendedNameField = ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Name2, this, name);
        extendedValueField = ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Value2, this, name);
        // Both default records use group code Cad1070 and are constructed directly rather than
        // through the factory, so they are not registered as columns here.
        defaultUnitsRecord = new ShortProperty(CadGroupCode.Cad1070);
        defaultScaleRecord = new ShortProperty(CadGroupCode.Cad1070);
    }

    public short BlockInsertionUnits
    {
        get { return insertionUnitsField.Value; }
        set { insertionUnitsField.Value = value; }
    }

    public byte[] BitmapPreviewData
    {
        get { return previewDataField.Data; }
        set { previewDataField.Data = value; }
    }

    public short BlockScalability
    {
        get { return scalabilityField.Value; }
        set { scalabilityField.Value = value; }
    }

    public short BlockExplodability
    {
        get { return explodabilityField.Value; }
        set { explodabilityField.Value = value; }
    }

    public string BlockName
    {
        get { return blockNameField.Value; }
        set { blockNameField.Value = value; }
    }

    public StringProperty HardPointerToLayout
    {
        get { return hardPointerToLayout; }
        set { hardPointerToLayout = value; }
    }

    internal ShortProperty GetDefaultUnits()
    {
        return defaultUnitsRecord;
    }

    internal ShortProperty GetDefaultScale()
    {
        return defaultScaleRecord;
    }

    /// <summary>
    /// Double dispatch: the visitor handles this type through its VisitRecord24 overload.
    /// </summary>
    internal override void AcceptVisitor(RecordVisitor visitor)
    {
        visitor.VisitRecord24(this);
    }
}
