/*
 * Models an extruded-surface CAD entity. The constructor creates one attribute object for each
 * group code and empty lists for the repeated values. WriteEntityData then writes the common
 * entity data and body, followed by these values in a fixed order: 90, 90, 310, 10/20/30, repeated
 * 40, 42 to 45, 48, 49, repeated 46 and 47, 290, 70, 71, 292 to 296, 11/21/31, and finally the
 * extended data. The getters and setters hand out and replace these same objects and lists by
 * reference. Whatever a caller sets or mutates is therefore exactly what the next write emits.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

internal sealed partial class CadExtrudedSurface : PlaneSurfaceEntity
{
    /// <summary>
    /// First point, written as group codes 10, 20 and 30 right after the payload.
    /// </summary>
    private CadPoint transformation;
    /// <summary>
    /// Each value becomes its own code-40 tag, so an empty list writes no 40 tags at all.
    /// </summary>
    private List<double> knotValues;
    /// <summary>
    /// Each value becomes its own code-46 tag, written after the six scalar properties.
    /// </summary>
    private List<double> controlWeights;
    /// <summary>
    /// Each value becomes its own code-47 tag, written right after the 46 tags.
    /// </summary>
    private List<double> fitValues;
    /// <summary>
    /// Second point, written as 11, 21 and 31 just before the extended data.
    /// </summary>
    private CadPoint secondaryTransformation;

    public CadExtrudedSurface()
    {
        SetEntityType(CadConsts.CadEntityTypeName.EXTRUDEDSURFACE);
        // Both integer properties use group code 90, and the writer emits the normal vector before
        // the origin vector.
        normalVector = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        originVector = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        payload = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
        // The payload starts as an empty array rather than null, so a fresh entity already has
        // bytes for WriteEntityData to pass on.
        payload.SetBinaryValue(new byte[0]);
        transformation = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        // SaveTo and every CreateAttribute call below receive this entity and the same
        // string-table key.
        transformation.SaveTo(StringTable.GetString(1522675337), this);
        // Capacity only avoids early reallocation; it does not limit how many values are stored or
        // written.
        knotValues = new List<double>(DefaultCapacity);

        // CreateAttribute returns a base type, so each result is cast to the field's type, and any
        // other type throws InvalidCastException here.
        scalarC = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad042, this, StringTable.GetString(1522675337));
        scalarD = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad043, this, StringTable.GetString(1522675337));
        scalarE = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad044, this, StringTable.GetString(1522675337));
        scalarF = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad045, this, StringTable.GetString(1522675337));
        scalarB = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad048, this, StringTable.GetString(1522675337));
        scalarA = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad049, this, StringTable.GetString(1522675337));
        controlWeights = new List<double>(DefaultCapacity);
        fitValues = new List<double>(DefaultCapacity);
        flagZero = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad290, this, StringTable.GetString(1522675337));
        entityColor = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070, this, StringTable.GetString(1522675337));
        backColor = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071, this, StringTable.GetString(1522675337));
        flagOne = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad292, this, StringTable.GetString(1522675337));
        flagTwo = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad293, this, StringTable.GetString(1522675337));
        flagThree = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad294, this, StringTable.GetString(1522675337));
        flagFour = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad295, this, StringTable.GetString(1522675337));
        flagFive = (CadBoolEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad296, this, StringTable.GetString(1522675337));
        secondaryTransformation = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        secondaryTransformation.SaveTo(StringTable.GetString(1522675337), this);
    }

    /// <summary>
    /// Shared and mutable, so changing it affects only entities constructed afterwards.
    /// </summary>
    internal static int DefaultCapacity = 16;

    public CadShortEntry GetEntityColor()
    {
        return this.entityColor;
    }

    public void SetEntityColor(CadShortEntry value)
    {
        this.entityColor = value;
    }

    public CadShortEntry GetBackColor()
    {
        return this.backColor;
    }

    public void SetBackColor(CadShortEntry value)
    {
        this.backColor = value;
    }

    public CadBoolEntry GetFlagOne()
    {
        return this.flagOne;
    }

    public void SetFlagOne(CadBoolEntry value)
    {
        this.flagOne = value;
    }

    public CadBoolEntry GetFlagTwo()
    {
        return this.flagTwo;
    }

    public void SetFlagTwo(CadBoolEntry value)
    {
        this.flagTwo = value;
    }

    public CadBoolEntry GetFlagThree()
    {
        return this.flagThree;
    }

    public void SetFlagThree(CadBoolEntry value)
    {
        this.flagThree = value;
    }

    public CadBoolEntry GetFlagFour()
    {
        return this.flagFour;
    }

    public void SetFlagFour(CadBoolEntry value)
    {
        this.flagFour = value;
    }

    public CadBoolEntry GetFlagFive()
    {
        return this.flagFive;
    }

    public void SetFlagFive(CadBoolEntry value)
    {
        this.flagFive = value;
    }

    public CadDoubleProperty GetScalarA()
    {
        return this.scalarA;
    }

    public void SetScalarA(CadDoubleProperty value)
    {
        this.scalarA = value;
    }

    public CadDoubleProperty GetScalarB()
    {
        return this.scalarB;
    }

    public void SetScalarB(CadDoubleProperty value)
    {
        this.scalarB = value;
    }

    /// <summary>
    /// A null entry set here makes WriteEntityData throw NullReferenceException when it calls
    /// GetBinaryValue.
    /// </summary>
    public CadBinaryEntry GetPayload()
    {
        return this.payload;
    }

    public void SetPayload(CadBinaryEntry value)
    {
        this.payload = value;
    }

    public CadInt32EntityProperty GetOriginVector()
    {
        return this.originVector;
    }

    public void SetOriginVector(CadInt32EntityProperty value)
    {
        this.originVector = value;
    }

    public CadInt32EntityProperty GetNormalVector()
    {
        return this.normalVector;
    }

    public void SetNormalVector(CadInt32EntityProperty value)
    {
        this.normalVector = value;
    }

    public CadPoint GetTransformation()
    {
        return this.transformation;
    }

    public void SetTransformation(CadPoint value)
    {
        this.transformation = value;
    }

    public CadPoint GetSecondaryTransformation()
    {
        return this.secondaryTransformation;
    }

    public void SetSecondaryTransformation(CadPoint value)
    {
        this.secondaryTransformation = value;
    }

    public CadDoubleProperty GetScalarC()
    {
        return this.scalarC;
    }

    public void SetScalarC(CadDoubleProperty value)
    {
        this.scalarC = value;
    }

    public CadDoubleProperty GetScalarE()
    {
        return this.scalarE;
    }

    public void SetScalarE(CadDoubleProperty value)
    {
        this.scalarE = value;
    }

    public CadBoolEntry GetFlagZero()
    {
        return this.flagZero;
    }

    public void SetFlagZero(CadBoolEntry value)
    {
        this.flagZero = value;
    }

    public CadDoubleProperty GetScalarD()
    {
        return this.scalarD;
    }

    public void SetScalarD(CadDoubleProperty value)
    {
        this.scalarD = value;
    }

    /// <summary>
    /// Returns the live list, so adding to it changes what the next write emits.
    /// </summary>
    public List<double> GetKnotValues()
    {
        return this.knotValues;
    }

    /// <summary>
    /// Replaces the list that WriteEntityData iterates, and a null list makes that foreach throw
    /// NullReferenceException.
    /// </summary>
    public void SetKnotValues(List<double> value)
    {
        this.knotValues = value;
    }

    public List<double> GetControlWeights()
    {
        return this.controlWeights;
    }

    public void SetControlWeights(List<double> value)
    {
        this.controlWeights = value;
    }

    public List<double> GetFitValues()
    {
        return this.fitValues;
    }

    public void SetFitValues(List<double> value)
    {
        this.fitValues = value;
    }

    public CadDoubleProperty GetScalarF()
    {
        return this.scalarF;
    }

    public void SetScalarF(CadDoubleProperty value)
    {
        this.scalarF = value;
    }

    /// <summary>
    /// Reports the extruded-surface kind, which matches the type name set in the constructor.
    /// </summary>
    public override EntityKind GetRule()
    {
        return EntityKind.EXTRUDEDSURFACE;
    }

    /// <summary>
    /// The visitor's VisitEntity64 overload receives this entity.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor w)
    {
        w.VisitEntity64(this);
    }

    internal override void WriteEntityData(CadDxfWriter s, StreamContainer b)
    {
        // Common entity data, written with an empty string and false, and then the entity body
        // come before any surface-specific group.
        this.WriteEntity(s, b, string.Empty, false);
        this.WriteEntityBody(s, b);
        // A subclass tag named by a string-table entry comes before every surface-specific value.
        s.WriteTag(b, StringTable.GetString(1522881431), StringTable.GetString(1522675337), CadConsts.CadAcadVersion.NONE, 3, 1);
        s.WriteValue(b, GetNormalVector());
        s.WriteValue(b, GetOriginVector());
        s.WriteByteChunks(GetPayload().GetBinaryValue(), b, CadEntityAttribute.Cad310, 254);
        s.WriteValue(b, GetTransformation().GetXSource());
        s.WriteValue(b, GetTransformation().GetYSource());
        s.WriteValue(b, GetTransformation().GetZAttribute());
        // One code-40 tag per knot value, in list order, with duplicates written as they are.
        foreach (double var in GetKnotValues())
        {
            s.WriteTag(b, "40", var, CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // The scalars go out in the order C, D, E, F, B, A, so their codes run 42, 43, 44, 45, 48,
        // 49 in ascending order.
        s.WriteValue(b, GetScalarC());
        s.WriteValue(b, GetScalarD());
        s.WriteValue(b, GetScalarE());
        s.WriteValue(b, GetScalarF());
        s.WriteValue(b, GetScalarB());
        s.WriteValue(b, GetScalarA());
        // Codes 46 and 47 repeat once per list entry: two weights and no fit values give two 46
        // tags and no 47 tag.
        foreach (double var in GetControlWeights())
        {
            s.WriteTag(b, "46", var, CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        foreach (double var in GetFitValues())
        {
            s.WriteTag(b, "47", var, CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // Flags and colors follow in the code order 290, 70, 71, then 292 to 296.
        s.WriteValue(b, GetFlagZero());
        s.WriteValue(b, GetEntityColor());
        s.WriteValue(b, GetBackColor());
        s.WriteValue(b, GetFlagOne());
        s.WriteValue(b, GetFlagTwo());
        s.WriteValue(b, GetFlagThree());
        s.WriteValue(b, GetFlagFour());
        s.WriteValue(b, GetFlagFive());
        // The second point is the last entity value, and only the extended data from GetHeader
        // follows it.
        s.WriteValue(b, GetSecondaryTransformation().GetXSource());
        s.WriteValue(b, GetSecondaryTransformation().GetYSource());
        s.WriteValue(b, GetSecondaryTransformation().GetZAttribute());
        s.WriteExtendedData(b, GetHeader());
    }
}
