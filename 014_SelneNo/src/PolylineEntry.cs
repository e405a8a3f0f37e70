/*
 * Holds the header properties of a polyline entity as typed attribute objects and writes them as
 * DXF group codes. The constructor creates each attribute, some through the factory and the rest
 * with an explicit zero default, and marks the entity as POLYLINE. Getters and setters go through
 * those attribute objects, casting between the stored numeric type and the public type.
 * WriteEntityData writes the common entity data first, then the vertices-follow flag, a fixed
 * point, the attributes in a fixed order, and the extended data last.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Features a set of properties specific to Polyline entities.
/// </summary>
[LabelAttribute]
internal partial class PolylineEntry : CadEntity7
{
    public PolylineEntry()
    {
        // Z, thickness and flags take their defaults from the factory; the other attributes start
        // at 0 with the Standard data kind.
        m_zCoordinate = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad030);
        m_thickness = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad039);
        m_polylineFlags = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad070);
        m_startWidth = new CadDoubleProperty(CadEntityAttribute.Cad040, AttributeDataKind.Standard, 0d);
        m_endWidth = new CadDoubleProperty(CadEntityAttribute.Cad041, AttributeDataKind.Standard, 0d);
        m_meshVertexCount = new CadShortEntry(CadEntityAttribute.Cad071, AttributeDataKind.Standard, (short)0);
        m_meshFaceCount = new CadShortEntry(CadEntityAttribute.Cad072, AttributeDataKind.Standard, (short)0);
        m_smoothMDensity = new CadShortEntry(CadEntityAttribute.Cad073, AttributeDataKind.Standard, (short)0);
        m_smoothNDensity = new CadShortEntry(CadEntityAttribute.Cad074, AttributeDataKind.Standard, (short)0);
        m_curveType = new CadShortEntry(CadEntityAttribute.Cad075, AttributeDataKind.Standard, (short)0);
        m_verticesFollowFlag = new CadShortEntry(CadEntityAttribute.Cad066, AttributeDataKind.Standard, (short)0);
        SetEntityType(CadEntityTypeName.POLYLINE);
    }

    internal CadShortEntry GetVerticesFollowFlag()
    {
        return m_verticesFollowFlag;
    }

    /// <summary>
    /// Replaces the attribute object itself rather than its value, so WriteEntityData writes the
    /// new object.
    /// </summary>
    internal void SetVerticesFollowFlag(CadShortEntry value)
    {
        m_verticesFollowFlag = value;
    }

    public double GetZCoordinate()
    {
        // The stored value is read through GetValue52 and cast to double for callers.
        return (double)m_zCoordinate.GetValue52();
    }

    public void SetZCoordinate(double value)
    {
        m_zCoordinate.SetValue(value);
    }

    public double GetEndWidth()
    {
        return (double)m_endWidth.GetValue52();
    }

    public void SetEndWidth(double value)
    {
        m_endWidth.SetValue(value);
    }

    public PolylineFlag GetPolylineFlags()
    {
        // Flags are stored as a short and cast to the PolylineFlag enum; the setter casts back, so
        // only values that fit in a short round-trip.
        return (PolylineFlag)m_polylineFlags.GetValue52();
    }

    public void SetPolylineFlags(PolylineFlag value)
    {
        m_polylineFlags.SetValue((short)value);
    }

    public short GetMeshVertexCount()
    {
        return m_meshVertexCount.GetValue52();
    }

    public void SetMeshVertexCount(short value)
    {
        m_meshVertexCount.SetValue(value);
    }

    public short GetMeshFaceCount()
    {
        return m_meshFaceCount.GetValue52();
    }

    public void SetMeshFaceCount(short value)
    {
        m_meshFaceCount.SetValue(value);
    }

    public double GetStartWidth()
    {
        return (double)m_startWidth.GetValue52();
    }

    public void SetStartWidth(double value)
    {
        m_startWidth.SetValue(value);
    }

    public short GetSmoothMDensity()
    {
        return m_smoothMDensity.GetValue52();
    }

    public void SetSmoothMDensity(short value)
    {
        m_smoothMDensity.SetValue(value);
    }

    public short GetSmoothNDensity()
    {
        return m_smoothNDensity.GetValue52();
    }

    public void SetSmoothNDensity(short value)
    {
        m_smoothNDensity.SetValue(value);
    }

    public short GetCurveType()
    {
        return m_curveType.GetValue52();
    }

    public void SetCurveType(short value)
    {
        m_curveType.SetValue(value);
    }

    public double GetThickness6()
    {
        return (double)m_thickness.GetValue52();
    }

    public void SetThickness(double value)
    {
        m_thickness.SetValue(value);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        // The visitor receives this entity through its VisitEntity67 overload.
        visitor.VisitEntity67(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer filestream)
    {
        // ss is picked from the string table by the runtime subclass, checked in the order below.
        // A plain PolylineEntry or any other subclass keeps it empty. It is passed to the flag
        // group and to every attribute write.
        string ss = string.Empty;

        // The common entity fields go out before any group specific to polylines.
        WriteEntity(writer, filestream, string.Empty, false);

        if (this is CadPolylineAltHandler) { ss = StringTable.GetString(1522676984); }
        else if (this is CadPolylineEntity) { ss = StringTable.GetString(1522676749); }
        else if (this is CadPolylineHandler) { ss = StringTable.GetString(1522676951); }
        else if (this is CadPolylineRegistrar) { ss = StringTable.GetString(1522676940); }

        // The vertices-follow group is written with the subclass string and the AC1012 version
        // argument, followed by its value.
        writer.WriteGroup(filestream, StringTable.GetString(1522881431), ss, CadAcadVersion.AC1012, 3, 1);
        writer.WriteValue(filestream, GetVerticesFollowFlag());

        // Codes 10 and 20 get the same string-table value rather than stored properties; only code
        // 30 carries the stored Z coordinate.
        writer.WriteGroup(filestream, 10.ToString(), StringTable.GetString(1522932355), CadAcadVersion.NONE, 3, 1);
        writer.WriteGroup(filestream, 20.ToString(), StringTable.GetString(1522932355), CadAcadVersion.NONE, 3, 1);
        writer.WriteGroup(filestream, 30.ToString(), GetZCoordinate(), CadAcadVersion.NONE, 3, 1);

        // Attributes follow in this order: thickness, flags, start and end width, mesh counts,
        // smooth densities and curve type, then X, Y and Z from GetFill as codes 210 to 230.
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad039, GetThickness6(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad070, (short)GetPolylineFlags(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad040, GetStartWidth(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad041, GetEndWidth(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad071, GetMeshVertexCount(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad072, GetMeshFaceCount(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad073, GetSmoothMDensity(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad074, GetSmoothNDensity(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad075, GetCurveType(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad210, GetFill().GetX(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad220, GetFill().GetY(), ss);
        writer.WriteAttribute(EntityTable, filestream, CadEntityAttribute.Cad230, GetFill().GetZ(), ss);

        // Extended data from GetHeader ends the entity.
        writer.WriteExtendedData(filestream, GetHeader());
    }
}
