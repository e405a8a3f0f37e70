/*
 * Models an IMAGE-mode Component whose settings live in typed properties bound to DXF group codes,
 * and writes them back out as group-code/value pairs. The parameterless constructor creates and
 * registers each group-coded property and the three Vector3D groups. The public constructor runs
 * it first, then checks its arguments and copies values into those already registered objects. The
 * getters and setters read and write the property values. WriteTo serializes them in a fixed
 * group-code order, ending with either a generated two-point boundary or the stored layers list,
 * then the xdata.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class DropShadowEffect : Component
{
    // Insertion point
    private Vector3D offset;
    // U vector
    private Vector3D scale;
    // V vector
    private Vector3D rotation;

    // Boundary points
    private List<BindablePoint> layers;

    /// <summary>
    /// Sets the entity mode before any column is registered; each property is bound here to the
    /// group code that WriteTo later emits for it, for example Cad090 for layerCount.
    /// </summary>
    internal DropShadowEffect()
    {
        this.SetMode(DxfEntityType.IMAGE);
        layerCount = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312960806));
        // Each Vector3D takes its X, Y and Z group codes in that order, so offset maps to
        // 10/20/30, scale to 11/21/31 and rotation to 12/22/32, matching the tags WriteTo writes
        // for them.
        offset = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        offset.SaveTo(StringDecoder.DecodeString(312960806), this);
        scale = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        scale.SaveTo(StringDecoder.DecodeString(312960806), this);
        rotation = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        rotation.SaveTo(StringDecoder.DecodeString(312960806), this);
        angle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad013, this, StringDecoder.DecodeString(312960806));
        distance = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad023, this, StringDecoder.DecodeString(312960806));
        colorHex = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312960806));
        // blur, and below it offsetX, offsetY and offsetZ, are built directly and attached with
        // AddEntry rather than through ColumnFactory.
        blur = new ShortProperty(CadGroupCode.Cad070);
        AddEntry(StringDecoder.DecodeString(312960806), blur);
        size = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312960806));
        // offsetX and offsetY start at 50 and offsetZ at 0, so WriteTo emits those values for
        // groups 281 to 283 unless a setter changes them.
        offsetX = new ShortProperty(CadGroupCode.Cad281, AttributeFlag.None, 50);
        offsetY = new ShortProperty(CadGroupCode.Cad282, AttributeFlag.None, 50);
        offsetZ = new ShortProperty(CadGroupCode.Cad283, AttributeFlag.None, 0);
        label = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad360, this, StringDecoder.DecodeString(312960806));
        flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312960806));
        index = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312960806));
        // layers starts empty, so the else branch of WriteTo writes no 14/24 pairs until points
        // are added or SetLayers replaces the list.
        layers = new List<BindablePoint>();
        isVisible = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312960806));
        AddEntry(StringDecoder.DecodeString(312960806), offsetX);
        AddEntry(StringDecoder.DecodeString(312960806), offsetY);
        AddEntry(StringDecoder.DecodeString(312960806), offsetZ);
    }

    /// <summary>
    /// Chains to the parameterless constructor, so every property exists before the checks and
    /// assignments below; any failed check throws before a single value is copied.
    /// </summary>
    public DropShadowEffect(ImageSettings2 settings, Vector3D offsetValue, Vector3D scaleValue, Vector3D rotationValue)
        : this()
    {
        if (settings == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312963786));
        }
        // ObjectHandle becomes the group 340 value below, so a null or empty handle throws
        // ArgumentException instead of being stored.
        if (string.IsNullOrEmpty(settings.ObjectHandle))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312963777));
        }
        if (offsetValue == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312963722));
        }
        if (scaleValue == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312963713));
        }
        if (rotationValue == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312963732));
        }
        // Values go into the bindings of the existing offset, scale and rotation objects, with Z
        // set through GetBackingValue, instead of replacing the objects, so the instances passed
        // to SaveTo in the parameterless constructor stay in place.
        GetOffset().GetXBinding().Value = offsetValue.X;
        GetOffset().GetYBinding().Value = offsetValue.Y;
        GetOffset().GetBackingValue().Value = offsetValue.Z;
        GetScale().GetXBinding().Value = scaleValue.X;
        GetScale().GetYBinding().Value = scaleValue.Y;
        GetScale().GetBackingValue().Value = scaleValue.Z;
        GetRotation().GetXBinding().Value = rotationValue.X;
        GetRotation().GetYBinding().Value = rotationValue.Y;
        GetRotation().GetBackingValue().Value = rotationValue.Z;
        SetColorHex(settings.ObjectHandle);
        // angle takes settings.GetScale() and distance takes settings.GetMinValue(); WriteTo later
        // uses these two values to build the far corner of the generated boundary.
        SetAngle(settings.GetScale());
        SetDistance(settings.GetMinValue());
        // flags 1 together with an index of 0 makes WriteTo generate the two-point boundary
        // instead of writing layers; blur starts at 7.
        SetFlags(1);
        SetBlur(7);
    }

    public bool GetVisible()
    {
        return isVisible.Value;
    }

    public void SetVisible(bool value)
    {
        isVisible.Value = value;
    }

    public List<BindablePoint> GetLayers()
    {
        return layers;
    }

    /// <summary>
    /// Stores the caller's list by reference, so later changes to that list show up in WriteTo;
    /// WriteTo enumerates it in its else branch, where a null list would throw.
    /// </summary>
    public void SetLayers(List<BindablePoint> value)
    {
        layers = value;
    }

    public int GetIndex()
    {
        return index.Value;
    }

    public void SetIndex(int value)
    {
        index.Value = value;
    }

    public short GetFlags()
    {
        return flags.Value;
    }

    public void SetFlags(short value)
    {
        flags.Value = value;
    }

    public int GetLayerCount()
    {
        return layerCount.Value;
    }

    /// <summary>
    /// layerCount is written as group 90 straight from this value and is not derived from the size
    /// of the layers list.
    /// </summary>
    public void SetLayerCount(int value)
    {
        layerCount.Value = value;
    }

    public short GetOffsetX()
    {
        return offsetX.Value;
    }

    public void SetOffsetX(short value)
    {
        offsetX.Value = value;
    }

    public short GetOffsetY()
    {
        return offsetY.Value;
    }

    public void SetOffsetY(short value)
    {
        offsetY.Value = value;
    }

    public short GetOffsetZ()
    {
        return offsetZ.Value;
    }

    public void SetOffsetZ(short value)
    {
        offsetZ.Value = value;
    }

    public short GetBlur()
    {
        return blur.Value;
    }

    public void SetBlur(short value)
    {
        blur.Value = value;
    }

    public short GetSize()
    {
        return size.Value;
    }

    public void SetSize(short value)
    {
        size.Value = value;
    }

    public string GetLabel()
    {
        return label.Value;
    }

    public void SetLabel(string value)
    {
        label.Value = value;
    }

    public string GetColorHex()
    {
        return colorHex.Value;
    }

    public void SetColorHex(string value)
    {
        colorHex.Value = value;
    }

    public Vector3D GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// Replaces the Vector3D object itself; because WriteTo reads GetOffset(), the new object's X,
    /// Y and Z are what get written. SetScale and SetRotation below behave the same way.
    /// </summary>
    public void SetOffset(Vector3D value)
    {
        offset = value;
    }

    public double GetAngle()
    {
        return angle.Value;
    }

    public void SetAngle(double value)
    {
        angle.Value = value;
    }

    public double GetDistance()
    {
        return distance.Value;
    }

    public void SetDistance(double value)
    {
        distance.Value = value;
    }

    public Vector3D GetScale()
    {
        return scale;
    }

    public void SetScale(Vector3D value)
    {
        scale = value;
    }

    public Vector3D GetRotation()
    {
        return rotation;
    }

    public void SetRotation(Vector3D value)
    {
        rotation = value;
    }

    /// <summary>
    /// Double dispatch: hands this record to the visitor's VisitRecord57 method.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord57(this);
    }

    /// <summary>
    /// Writes the base fields first, then layerCount as group 90, the three vectors as 10 to 32,
    /// angle and distance as 13/23, and colorHex as 340. The short, bool and string properties
    /// follow, then the boundary section chosen by flags and index, and the xdata last. The order
    /// of these calls is the order of the groups in the output.
    /// </summary>
    internal override void WriteTo(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        int groupCode;
        SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960806), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad090, GetLayerCount(), StringDecoder.DecodeString(312960806));
        // groupCode is a scratch int whose string form is the tag passed to WriteField, so 10
        // becomes "10".
        groupCode = 10;
        writer.WriteField(stream, groupCode.ToString(), GetOffset().X, AutoCadVersion.NONE, 3, 1);
        groupCode = 20;
        writer.WriteField(stream, groupCode.ToString(), GetOffset().Y, AutoCadVersion.NONE, 3, 1);
        groupCode = 30;
        writer.WriteField(stream, groupCode.ToString(), GetOffset().Z, AutoCadVersion.NONE, 3, 1);
        groupCode = 11;
        writer.WriteField(stream, groupCode.ToString(), GetScale().X, AutoCadVersion.NONE, 3, 1);
        groupCode = 21;
        writer.WriteField(stream, groupCode.ToString(), GetScale().Y, AutoCadVersion.NONE, 3, 1);
        groupCode = 31;
        writer.WriteField(stream, groupCode.ToString(), GetScale().Z, AutoCadVersion.NONE, 3, 1);
        groupCode = 12;
        writer.WriteField(stream, groupCode.ToString(), GetRotation().X, AutoCadVersion.NONE, 3, 1);
        groupCode = 22;
        writer.WriteField(stream, groupCode.ToString(), GetRotation().Y, AutoCadVersion.NONE, 3, 1);
        groupCode = 32;
        writer.WriteField(stream, groupCode.ToString(), GetRotation().Z, AutoCadVersion.NONE, 3, 1);
        groupCode = 13;
        writer.WriteField(stream, groupCode.ToString(), GetAngle(), AutoCadVersion.NONE, 3, 1);
        groupCode = 23;
        writer.WriteField(stream, groupCode.ToString(), GetDistance(), AutoCadVersion.NONE, 3, 1);
        groupCode = 340;
        writer.WriteField(stream, groupCode.ToString(), GetColorHex(), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad070, GetBlur(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad280, GetSize(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad281, GetOffsetX(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad282, GetOffsetY(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad283, GetOffsetZ(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad290, GetVisible(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad360, GetLabel(), StringDecoder.DecodeString(312960806));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad071, GetFlags(), StringDecoder.DecodeString(312960806));
        // With flags 1 and index 0 the stored layers are ignored: group 91 is written as 2 and two
        // points are generated from angle and distance, each shifted by -0.5. For angle 640 and
        // distance 480 the points are (-0.5, -0.5) and (639.5, 479.5).
        if (GetFlags() == 1 && GetIndex() == 0)
        {
            writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad091, 2, StringDecoder.DecodeString(312960806));
            BindablePoint firstPoint = new BindablePoint(-0.5, -0.5);
            BindablePoint secondPoint = new BindablePoint(GetAngle() - 0.5, GetDistance() - 0.5);
            groupCode = 14;
            writer.WriteField(stream, groupCode.ToString(), firstPoint.X, AutoCadVersion.NONE, 3, 1);
            groupCode = 24;
            writer.WriteField(stream, groupCode.ToString(), firstPoint.Y, AutoCadVersion.NONE, 3, 1);
            // Both points reuse tags 14 and 24, so the output holds two 14/24 pairs one after the
            // other.
            groupCode = 14;
            writer.WriteField(stream, groupCode.ToString(), secondPoint.X, AutoCadVersion.NONE, 3, 1);
            groupCode = 24;
            writer.WriteField(stream, groupCode.ToString(), secondPoint.Y, AutoCadVersion.NONE, 3, 1);
        }
        else
        {
            // Any other combination writes index as group 91, then one 14/24 pair per point in
            // layers in list order; an empty list writes no pairs.
            writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad091, GetIndex(), StringDecoder.DecodeString(312960806));
            foreach (BindablePoint point in GetLayers())
            {
                groupCode = 14;
                writer.WriteField(stream, groupCode.ToString(), point.X, AutoCadVersion.NONE, 3, 1);
                groupCode = 24;
                writer.WriteField(stream, groupCode.ToString(), point.Y, AutoCadVersion.NONE, 3, 1);
            }
        }
        // Xdata is written last, after every boundary pair.
        writer.WriteXdata(stream, XdataContainer);
    }
}
