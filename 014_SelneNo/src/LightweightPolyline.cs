/*
 * Holds an LWPOLYLINE entity's properties as column objects tied to CAD group codes, and writes
 * them out in a fixed group-code order. The constructor creates each column. It registers layer
 * and style with the entity in one step, adds the scalar columns as entries, and starts empty
 * per-vertex lists. WriteData emits the common entity data, the scalars, each vertex with its
 * optional width and bulge values, then extrusion and extended data. The getters hand out the live
 * lists and columns, so callers change the entity in place.
 */
using System.Collections.Generic;
using System.Globalization;
using SelneNo;

/// <summary>
/// Lightweight polyline entity (LWPOLYLINE), object type 0x4D.
/// </summary>
[Tag]
internal sealed partial class LightweightPolyline : Component
{
    /// <summary>
    /// Bulge values, matched to vertices by index. The list may be shorter than the vertex list.
    /// </summary>
    private List<ValueDescriptorBase> bulges;
    private List<BindablePoint> vertices;
    /// <summary>
    /// Group-code-91 column, held so it can be added as an entry alongside the scalar columns.
    /// </summary>
    private ValueDescriptorBase vertexIdentifier;

    public LightweightPolyline()
    {
        SetEntityType(DxfEntityType.LWPOLYLINE);
        // Layer and style are created and registered in one call. The scalar columns below are
        // created unregistered and then added with AddEntry.
        layer = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, StringDecoder.DecodeString(312962635));
        style = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad006, this, StringDecoder.DecodeString(312962635));
        GetExtrusion().SaveTo(StringDecoder.DecodeString(312962635), this);
        colorIndex = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
        flags = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        thickness = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad043);
        elevation = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad038);
        linetypeScale = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad039);
        vertexIdentifier = ColumnFactory.CreateColumn(CadGroupCode.Cad091);
        // Entries are added under the same decoded key, in the order color, flags, thickness,
        // elevation, linetype scale, vertex identifier.
        AddEntry(StringDecoder.DecodeString(312962635), colorIndex);
        AddEntry(StringDecoder.DecodeString(312962635), flags);
        AddEntry(StringDecoder.DecodeString(312962635), thickness);
        AddEntry(StringDecoder.DecodeString(312962635), elevation);
        AddEntry(StringDecoder.DecodeString(312962635), linetypeScale);
        AddEntry(StringDecoder.DecodeString(312962635), vertexIdentifier);
        // All per-vertex lists start empty, so WriteData emits no vertices until callers fill
        // them.
        vertices = new List<BindablePoint>();
        startWidths = new List<DoubleProperty>();
        widths = new List<DoubleProperty>();
        bulges = new List<ValueDescriptorBase>();
    }

    public ShortProperty GetLayer()
    {
        return layer;
    }

    public void SetLayer(ShortProperty value)
    {
        layer = value;
    }

    public StringProperty GetStyle()
    {
        return style;
    }

    public void SetStyle(StringProperty value)
    {
        style = value;
    }

    public List<BindablePoint> GetVertices()
    {
        return vertices;
    }

    /// <summary>
    /// Replaces the list object itself. WriteData reads whichever list is current at write time.
    /// </summary>
    public void SetVertices(List<BindablePoint> value)
    {
        vertices = value;
    }

    public double GetElevation()
    {
        return elevation.Value;
    }

    /// <summary>
    /// Writes go into the existing column object rather than replacing it, so the registered entry
    /// sees the new value.
    /// </summary>
    public void SetElevation(double value)
    {
        elevation.Value = value;
    }

    public double GetThickness()
    {
        return thickness.Value;
    }

    public void SetThickness(double value)
    {
        thickness.Value = value;
    }

    public List<DoubleProperty> GetWidths()
    {
        return widths;
    }

    public void SetWidths(List<DoubleProperty> value)
    {
        widths = value;
    }

    public List<ValueDescriptorBase> GetBulges()
    {
        return bulges;
    }

    public void SetBulges(List<ValueDescriptorBase> value)
    {
        bulges = value;
    }

    public PolylineFlags GetFlags()
    {
        return (PolylineFlags)flags.Value;
    }

    /// <summary>
    /// Flags are stored as a short in the column and converted back to PolylineFlags on read.
    /// </summary>
    public void SetFlags(PolylineFlags value)
    {
        flags.Value = (short)value;
    }

    public List<DoubleProperty> GetStartWidths()
    {
        return startWidths;
    }

    public void SetStartWidths(List<DoubleProperty> value)
    {
        startWidths = value;
    }

    public double GetLinetypeScale()
    {
        return linetypeScale.Value;
    }

    public void SetLinetypeScale(double value)
    {
        linetypeScale.Value = value;
    }

    public int GetColorIndex()
    {
        return colorIndex.Value;
    }

    public void SetColorIndex(int value)
    {
        colorIndex.Value = value;
    }

    public override DwgObjectKind2 DwgObjectType
    {
        get { return DwgObjectKind2.LWPOLYLINE; }
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord67(this);
    }

    /// <summary>
    /// Output order matters: common data first, then one fixed field, layer and style, scalars,
    /// vertices, extrusion, then extended data.
    /// </summary>
    internal override void WriteData(DocumentWriter writer, StreamContainer container)
    {
        WriteCommonData(writer, container, string.Empty, false);
        // This field is written with AutoCadVersion.NONE, so it is not restricted to a particular
        // file version.
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962635), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(container, GetLayer());
        writer.WriteOptional(container, GetStyle());
        // Scalar properties go out as group codes 90, 70, 43, 38, 39, each looked up through
        // EntriesByHandle.
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad090, GetColorIndex(), StringDecoder.DecodeString(312962635));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad070, (short)GetFlags(), StringDecoder.DecodeString(312962635));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad043, GetThickness(), StringDecoder.DecodeString(312962635));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad038, GetElevation(), StringDecoder.DecodeString(312962635));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad039, GetLinetypeScale(), StringDecoder.DecodeString(312962635));

        // Each vertex writes codes 10 and 20 for X and Y. Its start width, width and bulge follow
        // only if the matching list reaches index i. For example, three vertices with two bulges
        // write a bulge after vertices 0 and 1 only.
        for (int i = 0; i < GetVertices().Count; i++)
        {
            // The code number is formatted with the invariant culture, so the field name does not
            // depend on the current locale.
            writer.WriteField(container, 10.ToString(CultureInfo.InvariantCulture), GetVertices()[i].X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, 20.ToString(CultureInfo.InvariantCulture), GetVertices()[i].Y, AutoCadVersion.NONE, 3, 1);

            if (i < GetStartWidths().Count)
            {
                writer.WriteOptional(container, GetStartWidths()[i]);
            }

            if (i < GetWidths().Count)
            {
                writer.WriteOptional(container, GetWidths()[i]);
            }

            if (i < GetBulges().Count)
            {
                writer.WriteOptional(container, GetBulges()[i]);
            }
        }

        // Extrusion X, Y and Z are written under 210, 220 and 230, after every vertex.
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad210, GetExtrusion().X, StringDecoder.DecodeString(312962635));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad220, GetExtrusion().Y, StringDecoder.DecodeString(312962635));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad230, GetExtrusion().Z, StringDecoder.DecodeString(312962635));
        writer.WriteXdata(container, XdataContainer);
    }
}
