/*
 * Represents a drawing entity registered as a circle kind, with a position vector, a width under
 * group 40, a height under group 39, and color and line-type columns. The parameterless
 * constructor creates and registers these properties, and the public constructor then fills them
 * in. WriteData writes the shared entity part first, then the circle fields, then the extended
 * data.
 */
using System.Globalization;

[Tag]
internal partial class CadObjectBase : Component
{
    private Vector3D center;

    /// <summary>
    /// Creates each property and registers it with this object. The public constructor relies on
    /// these fields already existing, which is why it chains through this().
    /// </summary>
    internal CadObjectBase()
	{
        axab(DxfEntityType.CIRCLE);
        __n47c8598d90d156c950b771d7().SaveTo(StringDecoder.DecodeString(312962359), this);
        bgbj = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, StringDecoder.DecodeString(312962359));
        bgbk = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad006, this, StringDecoder.DecodeString(312962359));
        bgbi = new DoubleProperty(CadGroupCode.Cad039, AttributeFlag.X, 0);
        center = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        bgbh = new DoubleProperty(CadGroupCode.Cad040, AttributeFlag.X, 0);
        AddEntry(StringDecoder.DecodeString(312962359), bgbi);
        center.SaveTo(StringDecoder.DecodeString(312962359), this);
        AddEntry(StringDecoder.DecodeString(312962359), bgbh);
    }

    /// <summary>
    /// Throws ArgumentNullException for a null vector before changing any state. X, Y and Z are
    /// copied into the bindings of the position vector built by the parameterless constructor, so
    /// the registered vector object stays the same one.
    /// </summary>
    public CadObjectBase(Vector3D vector3, double width)
        : this()
    {
        if (vector3 == null)
        {
            throw new System.ArgumentNullException(nameof(vector3));
        }

        GetFormat().GetXBinding().Value = vector3.X;
        GetFormat().GetYBinding().Value = vector3.Y;
        GetFormat().GetBackingValue().Value = vector3.Z;
        SetWidth(width);
    }

    public ShortProperty GetColorProperty()
    {
        return bgbj;
    }

    public void SetColorProperty(ShortProperty value)
    {
        bgbj = value;
    }

    public StringProperty GetLineTypeProperty()
    {
        return bgbk;
    }

    public void SetLineTypeProperty(StringProperty value)
    {
        bgbk = value;
    }

    public Vector3D GetFormat()
    {
        return center;
    }

    public void SetFormat(Vector3D value)
    {
        center = value;
    }

    public double GetWidth()
    {
        return bgbh.Value;
    }

    /// <summary>
    /// Writes the group 40 property, which WriteCircleData later emits as field 40.
    /// </summary>
    public void SetWidth(double value)
    {
        bgbh.Value = value;
    }

    public double GetHeight()
    {
        return bgbi.Value;
    }

    /// <summary>
    /// Writes the group 39 property, which WriteCircleData emits through WriteProperty.
    /// </summary>
    public void SetHeight(double value)
    {
        bgbi.Value = value;
    }

    public override DwgObjectKind2 DwgObjectType => DwgObjectKind2.CIRCLE;

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor removedAppIdentifiersHandles)
    {
        removedAppIdentifiersHandles.VisitRecord25(this);
    }

    internal void WriteCircleData(DocumentWriter filter, SelneNo.StreamContainer streamContainer)
    {
        // Fields are written in a fixed sequence: a leading field, optional color and line type,
        // height (39), position (10/20/30), width (40), then the 210/220/230 vector. Reordering
        // these lines changes the written record.
        filter.WriteField(streamContainer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962359), AutoCadVersion.NONE, 3, 1);
        filter.WriteOptional(streamContainer, GetColorProperty());
        filter.WriteOptional(streamContainer, GetLineTypeProperty());
        filter.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad039, GetHeight(), StringDecoder.DecodeString(312962359));
        // The codes are formatted with the invariant culture, so each field name is plain digits
        // such as 10 whatever the current locale is.
        filter.WriteField(streamContainer, (10).ToString(CultureInfo.InvariantCulture), GetFormat().X, AutoCadVersion.NONE, 3, 1);
        filter.WriteField(streamContainer, (20).ToString(CultureInfo.InvariantCulture), GetFormat().Y, AutoCadVersion.NONE, 3, 1);
        filter.WriteField(streamContainer, (30).ToString(CultureInfo.InvariantCulture), GetFormat().Z, AutoCadVersion.NONE, 3, 1);
        filter.WriteField(streamContainer, (40).ToString(CultureInfo.InvariantCulture), GetWidth(), AutoCadVersion.NONE, 3, 1);
        filter.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad210, __n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312962359));
        filter.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad220, __n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312962359));
        filter.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad230, __n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312962359));
    }

    internal override void WriteData(DocumentWriter filter, SelneNo.StreamContainer streamContainer)
    {
        // The shared entity data has to come before the circle fields and the extended data after
        // them.
        axan(filter, streamContainer, string.Empty, false);
        WriteCircleData(filter, streamContainer);
        filter.WriteXdata(streamContainer, XdataContainer);
    }
}
