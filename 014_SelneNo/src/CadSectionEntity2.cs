/*
 * Models a DXF SECTION entity whose scalar values live in attribute objects that the constructor
 * obtains from CadAttributeFactory, one per DXF code and each bound to this entity. The getters
 * and setters read and write through those objects, while the origin and the two point lists are
 * held directly. WriteEntityData writes the shared entity data first, then calls writer.cmfj, then
 * writes every value under its code in a fixed sequence. Each point list follows its count, and
 * the output ends with the handle and the extended data. AcceptPrimary routes visitors to
 * VisitEntity29.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// SECTION
/// </summary>
[Label]
internal sealed class CadSectionEntity2 : CadEntity5
{
    /// <summary>
    /// Each attribute field below is created once in the constructor, and its setter changes the
    /// value held in that object rather than replacing the object.
    /// </summary>
    private CadInt32EntityProperty flags;
    private CadInt32EntityProperty stateFlags;
    private CadStringEntry name;
    /// <summary>
    /// Created with codes 10, 20 and 30 for X, Y and Z. SetOrigin swaps in another object, and
    /// WriteEntityData reads the coordinates of whichever object is current.
    /// </summary>
    private CadPoint origin;
    private CadDoubleProperty width;
    private CadDoubleProperty height;
    private CadShortEntry layerIndex;
    private CadShortEntry colorIndex;
    private CadStringEntry description;
    /// <summary>
    /// The stored total is written as code 92 independently of vertices.Count, so callers keep the
    /// two in step when changing the list.
    /// </summary>
    private CadInt32EntityProperty vertexTotal;
    /// <summary>
    /// Each vertex is written as codes 11, 21 and 31, and a null list would make WriteEntityData
    /// throw.
    /// </summary>
    private List<CadPoint> vertices;
    /// <summary>
    /// Like vertexTotal, it is written as code 93 apart from auxiliaryPoints.Count.
    /// </summary>
    private CadInt32EntityProperty segmentCount;
    /// <summary>
    /// Each point is written as codes 12, 22 and 32 after the segment count.
    /// </summary>
    private List<CadPoint> auxiliaryPoints;
    private CadStringEntry handle;

    public CadSectionEntity2()
    {
        // Each cast assumes the factory returns the property type that matches the code, and a
        // mismatch throws InvalidCastException while the entity is being built. The same
        // string-table entry is passed for every attribute here and in WriteEntityData.
        flags = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522674411));
        stateFlags = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, StringTable.GetString(1522674411));
        name = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad001, this, StringTable.GetString(1522674411));
        origin = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        // The point is built outside the factory because it spans three codes, and SaveTo is given
        // this entity just as the factory calls are.
        origin.SaveTo(StringTable.GetString(1522674411), this);
        width = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, this, StringTable.GetString(1522674411));
        height = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522674411));
        layerIndex = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522674411));
        colorIndex = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad063, this, StringTable.GetString(1522674411));
        description = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad411, this, StringTable.GetString(1522674411));
        vertexTotal = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092, this, StringTable.GetString(1522674411));
        vertices = new List<CadPoint>();
        segmentCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, StringTable.GetString(1522674411));
        auxiliaryPoints = new List<CadPoint>();
        handle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad360, this, StringTable.GetString(1522674411));
        SetEntityType(CadEntityTypeName.SECTION);
    }

    public int GetFlags()
    {
        return flags.GetValue52();
    }

    public void SetFlags(int a)
    {
        flags.SetValue(a);
    }

    public int GetStateFlags()
    {
        return stateFlags.GetValue52();
    }

    public void SetStateFlags(int a)
    {
        stateFlags.SetValue(a);
    }

    public string GetName()
    {
        return name.GetValue52();
    }

    public void SetName(string a)
    {
        name.SetValue(a);
    }

    public CadPoint GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(CadPoint a)
    {
        origin = a;
    }

    public double GetWidth()
    {
        return width.GetValue52();
    }

    public void SetWidth(double a)
    {
        width.SetValue(a);
    }

    public double GetHeight()
    {
        return height.GetValue52();
    }

    public void SetHeight(double a)
    {
        height.SetValue(a);
    }

    public short GetLayerIndex()
    {
        return layerIndex.GetValue52();
    }

    public void SetLayerIndex(short a)
    {
        layerIndex.SetValue(a);
    }

    public short GetColorIndex()
    {
        return colorIndex.GetValue52();
    }

    public void SetColorIndex(short a)
    {
        colorIndex.SetValue(a);
    }

    public string GetDescription()
    {
        return description.GetValue52();
    }

    public void SetDescription(string a)
    {
        description.SetValue(a);
    }

    public int GetVertexTotal()
    {
        return vertexTotal.GetValue52();
    }

    public void SetVertexTotal(int a)
    {
        vertexTotal.SetValue(a);
    }

    public List<CadPoint> GetVertices()
    {
        return vertices;
    }

    /// <summary>
    /// Stores the caller's list itself, so later edits to it change what WriteEntityData emits, and
    /// a null list would make it throw.
    /// </summary>
    public void SetVertices(List<CadPoint> a)
    {
        vertices = a;
    }

    public int GetSegmentCount()
    {
        return segmentCount.GetValue52();
    }

    public void SetSegmentCount(int a)
    {
        segmentCount.SetValue(a);
    }

    public List<CadPoint> GetAuxiliaryPoints()
    {
        return auxiliaryPoints;
    }

    /// <summary>
    /// Keeps the caller's list, as SetVertices does.
    /// </summary>
    public void SetAuxiliaryPoints(List<CadPoint> a)
    {
        auxiliaryPoints = a;
    }

    public string GetHandle()
    {
        return handle.GetValue52();
    }

    public void SetHandle(string a)
    {
        handle.SetValue(a);
    }

    internal override void AcceptPrimary(CadEntityVisitor painter)
    {
        painter.VisitEntity29(this);
    }

    /// <summary>
    /// Write data section
    /// </summary>
    /// <param name="writer">cad output stream</param>
    /// <param name="sw">Stream writer</param>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer sw)
    {
        // The shared entity data comes first, before any SECTION-specific value.
        WriteEntity(writer, sw, "", false);

        writer.cmfj(sw, StringTable.GetString(1522881431), StringTable.GetString(1522674411), CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad090, GetFlags(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad091, GetStateFlags(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad001, GetName(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad010, this.GetOrigin().GetX(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad020, this.GetOrigin().GetY(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad030, this.GetOrigin().GetZ(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad040, GetWidth(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad041, GetHeight(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad070, GetLayerIndex(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad063, GetColorIndex(), StringTable.GetString(1522674411));
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad411, GetDescription(), StringTable.GetString(1522674411));
        // For example, a total of 2 with two vertices writes 92, then 11, 21 and 31 twice, taken
        // from GetX, GetY and GetZ in turn.
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad092, GetVertexTotal(), StringTable.GetString(1522674411));
        foreach (CadPoint point in GetVertices())
        {
            writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad011, point.GetX(), StringTable.GetString(1522674411));
            writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad021, point.GetY(), StringTable.GetString(1522674411));
            writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad031, point.GetZ(), StringTable.GetString(1522674411));
        }

        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad093, GetSegmentCount(), StringTable.GetString(1522674411));
        foreach (CadPoint point in GetAuxiliaryPoints())
        {
            writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad012, point.GetX(), StringTable.GetString(1522674411));
            writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad022, point.GetY(), StringTable.GetString(1522674411));
            writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad032, point.GetZ(), StringTable.GetString(1522674411));
        }
        // The handle is the last coded value, followed by the extended data from GetHeader.
        writer.WriteAttribute(this.EntityTable, sw, CadEntityAttribute.Cad360, GetHandle(), StringTable.GetString(1522674411));
        writer.WriteExtendedData(sw, GetHeader());
    }
}
