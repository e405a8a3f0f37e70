/*
 * Models a CAD SPLINE entity: the constructor registers its normal, extent and origin points and
 * its short and double attributes with the entity, the getters and setters reach those values and
 * the point and number lists, and WriteEntityData emits everything in a fixed group-code order.
 * Three setters also set a list's capacity from the value they store, and SetDashPoints feeds the
 * point count back into the cap style. The repeat count, start and end caps and the weights list
 * live on the object but are not written by WriteEntityData2.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class SplineEntity : CadEntity5, IStrokeStyle, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter  {
    /// <summary>
    /// Points written as groups 10/20/30; SetDashPoints mirrors their count into the cap style.
    /// </summary>
    private List<CadPoint> dashPoints;
    private CadPoint origin;
    /// <summary>
    /// Points written as 11/21/31 triples after all dash points.
    /// </summary>
    private List<CadPoint> points;
    /// <summary>
    /// Written as one group 40 per value, before any point.
    /// </summary>
    private List<double> dashLengths;
    /// <summary>
    /// Per-point values written as group 41 after the dash point with the same index; entries
    /// beyond the dash point count are never written.
    /// </summary>
    private List<double> weights2;
    private CadPoint extent;
    private List<double> weights;
    private CadPoint normal;
    private CadShortEntry color;
    private CadStringEntry lineType;
    private CadShortEntry flags;
    private CadShortEntry alignment;
    private CadShortEntry joinStyle;
    private CadShortEntry capStyle;
    private CadShortEntry style;
    private CadDoubleProperty miterLimit;
    private CadDoubleProperty scale;
    private CadDoubleProperty dashOffset;
    /// <summary>
    /// These three are created bare at the end of the constructor and are not registered through
    /// AddEntity or SaveTo.
    /// </summary>
    private CadInt32EntityProperty repeatCount;
    private CadShortEntry endCap;
    private CadShortEntry startCap;
    public SplineEntity()
    {
        // Every point and attribute is registered under the same string key; color and line type
        // pass the entity and key to the factory, while the other attributes are added with
        // AddEntity afterwards.
        SetEntityType(CadConsts.CadEntityTypeName.SPLINE);
        normal = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
        normal.SaveTo(StringTable.GetString(1522674309), this);

        color = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad062, this, StringTable.GetString(1522674309));
        lineType = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad006, this, StringTable.GetString(1522674309));
        flags = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070);
        AddEntity(StringTable.GetString(1522674309), flags);
        alignment = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071);
        AddEntity(StringTable.GetString(1522674309), alignment);
        joinStyle = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad072);
        AddEntity(StringTable.GetString(1522674309), joinStyle);
        capStyle = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad073);
        AddEntity(StringTable.GetString(1522674309), capStyle);
        style = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad074);
        AddEntity(StringTable.GetString(1522674309), style);
        miterLimit = new CadDoubleProperty(CadEntityAttribute.Cad042, AttributeDataKind.None, 1E-07);
        AddEntity(StringTable.GetString(1522674309), miterLimit);
        scale = new CadDoubleProperty(CadEntityAttribute.Cad044, AttributeDataKind.None, 1E-07);
        AddEntity(StringTable.GetString(1522674309), scale);
        dashOffset = new CadDoubleProperty(CadEntityAttribute.Cad043, AttributeDataKind.None, 1E-07);
        AddEntity(StringTable.GetString(1522674309), dashOffset);
        
        extent = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        extent.SaveTo(StringTable.GetString(1522674309), this);
        origin = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        origin.SaveTo(StringTable.GetString(1522674309), this);

        // The lists start empty, so a new entity writes no 40, 10/20/30, 41 or 11/21/31 groups.
        dashLengths = new List<double>();
        weights2 = new List<double>();
        dashPoints = new List<CadPoint>();
        points = new List<CadPoint>();

        weights = new List<double>();
        repeatCount = new CadInt32EntityProperty();
        endCap = new CadShortEntry();
        startCap = new CadShortEntry();
    }

    public short GetCapStyle() => capStyle.GetValue52();
    /// <summary>
    /// Sets the dash point list's capacity to the stored value, which must not be below the list's
    /// Count, since List.Capacity throws ArgumentOutOfRangeException then; a null list is skipped.
    /// </summary>
    public void SetCapStyle(short value)
    {
        capStyle.SetValue(value);
        if (dashPoints != null)
            dashPoints.Capacity = value;
    }
    public short GetJoinStyle() => joinStyle.GetValue52();
    /// <summary>
    /// Same capacity rule as SetCapStyle, applied to the dash length list, which must be non-null
    /// here.
    /// </summary>
    public void SetJoinStyle(short value)
    {
        joinStyle.SetValue(value);
        dashLengths.Capacity = value;
    }
    public CadShortEntry GetColor() => color;
    public void SetColor(CadShortEntry value) => color = value;
    public CadStringEntry GetLineType() => lineType;
    public void SetLineType(CadStringEntry value) => lineType = value;
    public double GetMiterLimit() => miterLimit.GetValue52();
    public void SetMiterLimit(double value) => miterLimit.SetValue(value);
    public double GetDashOffset() => dashOffset.GetValue52();
    public void SetDashOffset(double value) => dashOffset.SetValue(value);
    public List<CadPoint> GetDashPoints() => dashPoints;
    public void SetDashPoints(List<CadPoint> value) 
    {
        dashPoints = value;
        SetCapStyle(value == null ? (short)0 : (short)dashPoints.Count);
    }
    public short GetAlignment() => alignment.GetValue52();
    public void SetAlignment(short value) => alignment.SetValue(value);
    public int GetRepeatCount() => repeatCount.GetValue52();
    public void SetRepeatCount(int value) => repeatCount.SetValue(value);
    public CadPoint GetOrigin() => origin;
    public void SetOrigin(CadPoint value) => origin = value;
    public List<CadPoint> GetPoints() => points;
    public void SetPoints(List<CadPoint> value) => points = value;
    public short GetStyle() => style.GetValue52();
    /// <summary>
    /// Same capacity rule, applied to the points list, which must be non-null.
    /// </summary>
    public void SetStyle(short value)
    {
        style.SetValue(value);
        points.Capacity = value;
    }
    public double GetScale() => scale.GetValue52();
    public void SetScale(double value) => scale.SetValue(value);
    public List<double> GetDashLengths() => dashLengths;
    public void SetDashLengths(List<double> value) => dashLengths = value;
    public List<double> GetWeights2() => weights2;
    public void SetWeights2(List<double> value){weights2 = value;}
    public short GetStartCap() => startCap.GetValue52();
    public void SetStartCap(short value) => startCap.SetValue(value);
    public short GetEndCap() => endCap.GetValue52();
    public void SetEndCap(short value) => endCap.SetValue(value);
    public short GetFlags() => flags.GetValue52();
    public void SetFlags(short value) => flags.SetValue(value);
    public CadPoint GetExtent() => extent;
    public void SetExtent(CadPoint value) => extent = value;
    public List<double> GetWeights() => weights;
    public void SetWeights(List<double> value) => weights = value;
    public CadPoint GetNormal() => normal;
    public void SetNormal(CadPoint value) => normal = value;

    /// <summary>
    /// The visitor receives this entity through its VisitEntity70 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)=> visitor.VisitEntity70(this);
    internal void WriteEntityData2(CadDxfWriter a, StreamContainer b)
    {
        // Writes the leading marker string, then color and line type, then the normal as groups
        // 210, 220 and 230.
        a.cmfj(b, StringTable.GetString(1522881431), StringTable.GetString(1522674309), CadConsts.CadAcadVersion.NONE, 3, 1);
        a.WriteValue(b, GetColor());
        a.WriteValue(b, GetLineType());
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad210, GetNormal().GetX(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad220, GetNormal().GetY(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad230, GetNormal().GetZ(), StringTable.GetString(1522674309));

        
        // Shorts 70–74 go out first, then the doubles in group order 42, 43, 44, so dash offset
        // precedes scale.
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad070, GetFlags(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad071, GetAlignment(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad072, GetJoinStyle(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad073, GetCapStyle(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad074, GetStyle(), StringTable.GetString(1522674309));

        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad042, GetMiterLimit(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad043, GetDashOffset(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad044, GetScale(), StringTable.GetString(1522674309));

        // Extent is written as 12/22/32 and origin as 13/23/33, each point as X, Y, Z.
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad012, GetExtent().GetX(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad022, GetExtent().GetY(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad032, GetExtent().GetZ(), StringTable.GetString(1522674309));

        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad013, GetOrigin().GetX(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad023, GetOrigin().GetY(), StringTable.GetString(1522674309));
        a.WriteAttribute(EntityTable, b, CadEntityAttribute.Cad033, GetOrigin().GetZ(), StringTable.GetString(1522674309));

        // blockPrefix only holds the current group code and is reassigned before each cmfj call;
        // the number of 40 groups equals the dash length list's Count, not the join style value.
        string blockPrefix = "40";
        foreach (var length in GetDashLengths())
        {
            a.cmfj(b, blockPrefix, length, CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // Each dash point writes X, Y, Z as 10, 20, 30, then a 41 only if weights2 has an entry at
        // that index: with 3 points and 2 weights, the third point gets no 41.
        for (int index = 0; index < GetDashPoints().Count; index++)
        {
            blockPrefix = "10";
            a.cmfj(b, blockPrefix, GetDashPoints()[index].GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            blockPrefix = "20";
            a.cmfj(b, blockPrefix, GetDashPoints()[index].GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            blockPrefix = "30";
            a.cmfj(b, blockPrefix, GetDashPoints()[index].GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
            if(GetWeights2().Count > index)
            {
                blockPrefix = "41";
                a.cmfj(b, blockPrefix, GetWeights2()[index], CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }
        // Points follow all dash points, as 11/21/31 triples.
        foreach (var point in GetPoints())
        {
            blockPrefix = "11";
            a.cmfj(b, blockPrefix, point.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            blockPrefix = "21";
            a.cmfj(b, blockPrefix, point.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            blockPrefix = "31";
            a.cmfj(b, blockPrefix, point.GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Order matters: the common entity fields come first, then the spline fields from
    /// WriteEntityData2, then the extended data from the header.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter a, StreamContainer b)
    {
        WriteEntity(a, b, string.Empty, false);
        WriteEntityData2(a, b);
        a.WriteExtendedData(b, GetHeader());
    }
}
