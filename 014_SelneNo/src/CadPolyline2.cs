/*
 * Lightweight polyline entity. Most scalar values live in attribute objects from
 * CadAttributeFactory that are registered with the entity, while vertices, bulges, widths and
 * vertex ids are plain lists read by index. The constructor creates every attribute object, and
 * the scalar getters and setters read and write through those objects. WriteEntityData writes the
 * common entity part, then the scalar values, then each vertex with whichever per-vertex values
 * exist at its index, then the three GetFill components and the extended data.
 */
using System.Collections.Generic;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[LabelAttribute]
internal sealed partial class CadPolyline2 : CadEntity7
{
    /// <summary>
    /// Read by index alongside mVertices in WriteEntityData. It starts empty and can be replaced as
    /// a whole through SetVertexIds.
    /// </summary>
    private List<CadObjectBase> mVertexIds;
    private List<CadPoint2D> mVertices;
    /// <summary>
    /// Attribute object for Cad091, registered with the entity together with the other scalar
    /// attributes.
    /// </summary>
    private CadObjectBase mPlotStyle;

    #region Constructor
    public CadPolyline2()
    {
        this.SetEntityType(CadEntityTypeName.LWPOLYLINE);

        // Color index and linetype name are created with this entity as owner. The scalar
        // attributes below are created without an owner and attached afterwards through AddEntity.
        this.mColorIndex = (CadShortEntry) CadAttributeFactory.Create(CadEntityAttribute.Cad062, this, StringTable.GetString(1522675467));
        this.mLinetypeName = (CadStringEntry) CadAttributeFactory.Create(CadEntityAttribute.Cad006, this, StringTable.GetString(1522675467));
        // Saves the GetFill value to this entity under the same string that is used for the other
        // entries.
        this.GetFill().SaveTo(StringTable.GetString(1522675467), this);

        // Each result is cast to the concrete type its getter and setter use. If the factory
        // returns another type for that attribute id, the cast throws InvalidCastException here.
        mVectorCount = (CadInt32EntityProperty) CadAttributeFactory.Create(CadEntityAttribute.Cad090);
        mFlag = (CadShortEntry) CadAttributeFactory.Create(CadEntityAttribute.Cad070);
        mConstWidth = (CadDoubleProperty) CadAttributeFactory.Create(CadEntityAttribute.Cad043);
        mElevation = (CadDoubleProperty) CadAttributeFactory.Create(CadEntityAttribute.Cad038);
        thickness = (CadDoubleProperty) CadAttributeFactory.Create(CadEntityAttribute.Cad039);
        mPlotStyle = CadAttributeFactory.Create(CadEntityAttribute.Cad091);

        // Registers the attribute objects in the entity's table. WriteEntityData later passes
        // EntityTable when it writes these same ids.
        AddEntity(StringTable.GetString(1522675467), mVectorCount);
        AddEntity(StringTable.GetString(1522675467), mFlag);
        AddEntity(StringTable.GetString(1522675467), mConstWidth);
        AddEntity(StringTable.GetString(1522675467), mElevation);
        AddEntity(StringTable.GetString(1522675467), thickness);
        AddEntity(StringTable.GetString(1522675467), mPlotStyle);

        // All four lists start empty, so a new polyline writes no vertex groups until vertices are
        // added.
        mVertices = new List<CadPoint2D>();
        mBulges = new List<CadDoubleProperty>();
        mWidths = new List<CadDoubleProperty>();
        mVertexIds = new List<CadObjectBase>();
    }

    public CadShortEntry GetColorIndex()
    {
       return mColorIndex; 
    }

    public void SetColorIndex(CadShortEntry value)
    {
        mColorIndex = value; 
    }

    public CadStringEntry GetLinetypeName()
    {
        return mLinetypeName; 
    }

    public void SetLinetypeName(CadStringEntry value)
    {
        mLinetypeName = value; 
    }

    /// <summary>
    /// Returns the live list, not a copy, so a caller's changes show up in the next write. A null
    /// list set through SetVertices makes the write loop throw NullReferenceException.
    /// </summary>
    public List<CadPoint2D> GetVertices()
    {
        return mVertices;
    }

    public void SetVertices(List<CadPoint2D> value)
    {
        mVertices = value;
    }

    public double GetElevation()
    {
        return mElevation.GetValue52();
    }

    public void SetElevation(double value)
    {
        mElevation.SetValue(value);
    }

    public double GetConstantWidth()
    {
        return mConstWidth.GetValue52();
    }

    public void SetConstantWidth(double value)
    {
        mConstWidth.SetValue(value);
    }

    public List<CadDoubleProperty> GetWidths()
    {
        return mWidths;
    }

    public void SetWidths(List<CadDoubleProperty> value)
    {
        mWidths = value;
    }

    public List<CadObjectBase> GetVertexIds()
    {
        return mVertexIds;
    }

    public void SetVertexIds(List<CadObjectBase> value)
    {
        mVertexIds = value;
    }

    /// <summary>
    /// The flag attribute holds a short. SetFlags narrows the enum to short, and this getter casts
    /// it back.
    /// </summary>
    public CadPolylineFlags GetFlags()
    {
        return (CadPolylineFlags)mFlag.GetValue52();
    }

    public void SetFlags(CadPolylineFlags value)
    {
        mFlag.SetValue((short) value);
    }

    public List<CadDoubleProperty> GetBulges()
    {
        return mBulges;
    }

    public void SetBulges(List<CadDoubleProperty> value)
    {
        mBulges = value;
    }

    public double GetThickness10()
    {
        return thickness.GetValue52();
    }

    public void SetThickness(double value)
    {
       thickness.SetValue(value);
    }

    /// <summary>
    /// The count is stored separately from mVertices, so whoever edits the vertex list also sets
    /// this value. The writer emits it as stored, for example 4 with only 2 vertex pairs after it.
    /// </summary>
    public  int GetVertexCount()
    {
        return mVectorCount.GetValue52();
    }

    public void SetVertexCount(int value)
    {
        mVectorCount.SetValue(value);
    }

    #endregion

    public override EntityKind GetRule()
    {
        return EntityKind.LwPolyline;
    }

    #region Override Methods
    /// <summary>
    /// Double dispatch: the visitor's VisitEntity53 receives this polyline.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity53(this);
    }

    internal override void WriteEntityData(CadDxfWriter streamWriter, StreamContainer container)
    {
        // Common entity fields come first, then the subclass group, then the color index and the
        // linetype name.
        WriteEntity(streamWriter, container, string.Empty, false);
        streamWriter.WriteGroup(container, StringTable.GetString(1522881431), StringTable.GetString(1522675467), CadAcadVersion.NONE, 3, 1);
        streamWriter.WriteValue(container, GetColorIndex());
        streamWriter.WriteValue(container, GetLinetypeName());

        // Scalar attributes are written from the getters' current values in a fixed order: count,
        // flags, constant width, elevation, thickness.
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad090, GetVertexCount(), StringTable.GetString(1522675467));
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad070, (short)GetFlags(), StringTable.GetString(1522675467));
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad043, GetConstantWidth(), StringTable.GetString(1522675467));
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad038, GetElevation(), StringTable.GetString(1522675467));
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad039, GetThickness10(), StringTable.GetString(1522675467));
        // Walks mVertices. The other three lists are only read at indexes the vertex list reaches,
        // so any extra entries in them are never written.
        for (int index = 0; index < GetVertices().Count; index++)
        {
            // The group codes are formed with the invariant culture, so they are "10" and "20" in
            // any locale.
            streamWriter.WriteGroup(container, 10.ToString(CultureInfo.InvariantCulture), GetVertices()[index].GetX(), CadAcadVersion.NONE, 3, 1);
            streamWriter.WriteGroup(container, 20.ToString(CultureInfo.InvariantCulture), GetVertices()[index].GetY(), CadAcadVersion.NONE, 3, 1);
            // Bulge, width and id are written only while their list has an entry at this index.
            // With three vertices and one bulge, only vertex 0 gets a bulge, and vertices 1 and 2
            // are written without one.
            if (index < GetBulges().Count)
            {
                streamWriter.WriteValue(container, GetBulges()[index]);
            } // if
            if (index < GetWidths().Count)
            {
                streamWriter.WriteValue(container, GetWidths()[index]);
            } // if
            if (index < GetVertexIds().Count)
            {
                streamWriter.WriteValue(container, GetVertexIds()[index]);
            }
        }
        // The X, Y and Z of GetFill go out under Cad210, Cad220 and Cad230, after all vertices.
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522675467));
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522675467));
        streamWriter.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522675467));

        // Extended data ends the output.
        streamWriter.WriteExtendedData(container, GetHeader());
    }
    #endregion
}
