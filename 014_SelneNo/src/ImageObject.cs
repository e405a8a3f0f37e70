/*
 * Models a text-type drawing entity whose values live in registered property columns, plus two
 * plain vector fields for its origin and extent. The constructor creates and registers each column
 * under a group code. The get/set pairs read and write those columns, and two getters fall back to
 * a default when a column is unset. Save then writes common data, the values in a fixed order, and
 * finally the xdata.
 */
using System;
using System.Globalization;

[Tag]
internal sealed partial class ImageObject : Component
{
    /// <summary>
    /// Kept as a plain field rather than a column, so SetOrigin only swaps the reference; the
    /// replacement is not passed to SaveTo the way the constructor's vector is.
    /// </summary>
    private Vector3D origin;
    private Vector3D extent;

    public ImageObject()
    {
        // The entity type is set before any column is registered against this object.
        this.SetEntityType(DxfEntityType.TEXT);
        // The extrusion direction is registered first, ahead of the column list that follows.
        this.GetExtrusionDirection().SaveTo(StringDecoder.DecodeString(312961141), this);
        // Each column is cast to its concrete property type, so a factory result of any other type
        // throws InvalidCastException here.
        this.Depth = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad039, (DxfObject)this, StringDecoder.DecodeString(312961141));
        // The vector is built from three group codes and stored first, because the next line's
        // SaveTo acts on whatever GetOrigin returns.
        this.SetOrigin(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
        this.GetOrigin().SaveTo(StringDecoder.DecodeString(312961141), this);
        this.Height2 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Label = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Scale = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Rotation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Tilt = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Caption = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad007, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Weight = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, (DxfObject)this, StringDecoder.DecodeString(312961141));
        this.Layer2 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, (DxfObject)this, StringDecoder.DecodeString(312961141));
        // The extent follows the same pattern as the origin: assign it, then register it with
        // SaveTo.
        this.SetExtent(new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031));
        this.GetExtent().SaveTo(StringDecoder.DecodeString(312961141), this);
        this.Priority = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, (DxfObject)this, StringDecoder.DecodeString(312961141));
    }

    public string GetLabel()
    {
        return this.Label.Value;
    }

    public void SetLabel(string value)
    {
        this.Label.Value = value;
    }

    public Vector3D GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(Vector3D value)
    {
        origin = value;
    }

    public short GetWeight()
    {
        return this.Weight.Value;
    }

    public void SetWeight(short value)
    {
        this.Weight.Value = value;
    }

    public short GetLayer()
    {
        return this.Layer2.Value;
    }

    public void SetLayer(short value)
    {
        this.Layer2.Value = value;
    }

    public double GetTilt()
    {
        return this.Tilt.Value;
    }

    public void SetTilt(double value)
    {
        this.Tilt.Value = value;
    }

    public double GetRotation()
    {
        return this.Rotation.Value;
    }

    public void SetRotation(double value)
    {
        this.Rotation.Value = value;
    }

    public Vector3D GetExtent()
    {
        return extent;
    }

    public void SetExtent(Vector3D value)
    {
        extent = value;
    }

    /// <summary>
    /// When the column holds no value, GetCaption returns EnumNameFormatter.Prefix instead, so Save
    /// always has a caption string to write.
    /// </summary>
    public string GetCaption()
    {
        if (this.Caption.IsSet)
        {
            return this.Caption.Value;
        }

        return EnumNameFormatter.Prefix;
    }

    public void SetCaption(string value)
    {
        this.Caption.Value = value;
    }

    public double GetHeight()
    {
        return this.Height2.Value;
    }

    public void SetHeight(double value)
    {
        this.Height2.Value = value;
    }

    /// <summary>
    /// An unset scale reads as 0 rather than whatever the column holds by default.
    /// </summary>
    public double GetScale()
    {
        if (this.Scale.IsSet)
        {
            return this.Scale.Value;
        }

        return 0d;
    }

    public void SetScale(double value)
    {
        this.Scale.Value = value;
    }

    /// <summary>
    /// Returns the X distance between origin and extent. The values are ordered so that first is
    /// the larger. For example, origin.X 2 and extent.X 7 swap to 7 and 2, which gives 5.
    /// </summary>
    public double GetXSpan()
    {
        double first = origin.X;
        double second = extent.X;
        if (first < second)
        {
            double temp = first;
            first = second;
            second = temp;
        }

        return System.Math.Abs(first - second);
    }

    public double GetDepth()
    {
        return this.Depth.Value;
    }

    public void SetDepth(double value)
    {
        this.Depth.Value = value;
    }

    public short GetPriority()
    {
        return this.Priority.Value;
    }

    public void SetPriority(short value)
    {
        this.Priority.Value = value;
    }

    /// <summary>
    /// Double dispatch: the visitor receives this entity through its VisitRecord72 overload.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord72(this);
    }

    /// <summary>
    /// The output order is fixed: common data, a marker field, the label, the origin, the remaining
    /// properties, the extent, the extrusion, a second marker, the priority, and the xdata last.
    /// </summary>
    internal override void Save(DocumentWriter writer, SelneNo.StreamContainer container)
    {
        // The common data goes out with an empty string and false. Both are passed straight to
        // WriteCommonData.
        this.WriteCommonData(writer, container, string.Empty, false);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961141), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad001, this.GetLabel(), StringDecoder.DecodeString(312961141));
        // The origin is written through WriteField with codes 10, 20 and 30 formatted under the
        // invariant culture, not through WriteProperty like the other values, so the key text does
        // not depend on the current culture.
        writer.WriteField(container, 10.ToString((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture), this.GetOrigin().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, 20.ToString((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture), this.GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(container, 30.ToString((System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture), this.GetOrigin().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad039, this.GetDepth(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad040, this.GetHeight(), StringDecoder.DecodeString(312961141));
        // The value goes through GetScale, so an unset scale is written as 0.
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad050, this.GetScale(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad041, this.GetRotation(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad051, this.GetTilt(), StringDecoder.DecodeString(312961141));
        // The value goes through GetCaption, so an unset caption is written as
        // EnumNameFormatter.Prefix.
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad007, this.GetCaption(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad071, this.GetWeight(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad072, this.GetLayer(), StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad011, this.GetExtent().X, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad021, this.GetExtent().Y, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad031, this.GetExtent().Z, StringDecoder.DecodeString(312961141));
        // The extrusion components are read from the vector registered in the constructor.
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad210, this.GetExtrusionDirection().X, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad220, this.GetExtrusionDirection().Y, StringDecoder.DecodeString(312961141));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad230, this.GetExtrusionDirection().Z, StringDecoder.DecodeString(312961141));
        // This repeats the marker field from the start of Save, placed just before the priority
        // value.
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961141), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad073, this.GetPriority(), StringDecoder.DecodeString(312961141));
        // Extended data is written last, after every group-coded value.
        writer.WriteXdata(container, this.XdataContainer);
    }
}
