/*
 * Models a lofted surface entity as a list of knot values plus thirteen typed attribute objects,
 * and writes them through CadDxfWriter. The constructor sets the entity type and creates each
 * attribute with CadAttributeFactory.aseg, passing its own CadEntityAttribute code and this
 * entity, then casts the result to the field's type. WriteEntityData writes the base entity data,
 * a cmfj pair, every knot value, the thirteen attributes in declaration order, and finally
 * extended data.
 */
using System.Collections.Generic;
using SelneNo;
using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using CadEntityAttribute = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute;

[Label]
internal sealed class CadLoftedSurface : PlaneSurfaceEntity
{
    /// <summary>
    /// Capacity 16 is only a size hint. WriteEntityData writes the entries in list order, each
    /// under the tag text 40, before any attribute.
    /// </summary>
    private List<CadDoubleProperty> knotValues;
    private CadShortEntry version;
    private CadDoubleProperty tolerance;
    private CadDoubleProperty startWidth;
    private CadDoubleProperty endWidth;
    private CadDoubleProperty weight;
    private CadBoolEntry isClosed;
    private CadBoolEntry isPeriodic;
    private CadBoolEntry isRational;
    private CadBoolEntry isPlanar;
    private CadBoolEntry hasWeights;
    private CadBoolEntry hasTangents;
    private CadBoolEntry hasTrim;
    private CadBoolEntry hasEndCap;

    public CadLoftedSurface()
    {
        SetEntityType(CadConsts.CadEntityTypeName.LOFTEDSURFACE);
        knotValues = new List<CadDoubleProperty>(16);
        // Every attribute here is created with the same StringTable key that WriteEntityData later
        // passes to cmfj. Each cast throws InvalidCastException if the factory returns a different
        // type for that code.
        version = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522674068));
        // The four doubles take Cad041 to Cad044 in the order tolerance, startWidth, endWidth,
        // weight, which is also their write order.
        tolerance = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522674068));
        startWidth = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, this, StringTable.GetString(1522674068));
        endWidth = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043, this, StringTable.GetString(1522674068));
        weight = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044, this, StringTable.GetString(1522674068));
        // The eight flags use consecutive codes Cad290 to Cad297, in the same order
        // WriteEntityData writes them.
        isClosed = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290, this, StringTable.GetString(1522674068));
        isPeriodic = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad291, this, StringTable.GetString(1522674068));
        isRational = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad292, this, StringTable.GetString(1522674068));
        isPlanar = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad293, this, StringTable.GetString(1522674068));
        hasWeights = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad294, this, StringTable.GetString(1522674068));
        hasTangents = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad295, this, StringTable.GetString(1522674068));
        hasTrim = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad296, this, StringTable.GetString(1522674068));
        hasEndCap = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad297, this, StringTable.GetString(1522674068));
    }

    public CadBoolEntry IsRational()
    {
        return isRational;
    }

    /// <summary>
    /// Each setter replaces the object that WriteEntityData later hands to WriteValue. A null set
    /// here reaches WriteValue as is.
    /// </summary>
    public void SetIsRational(CadBoolEntry value)
    {
        isRational = value;
    }

    public CadBoolEntry IsClosed()
    {
        return isClosed;
    }

    public void SetIsClosed(CadBoolEntry value)
    {
        isClosed = value;
    }

    public CadBoolEntry HasWeights()
    {
        return hasWeights;
    }

    public void SetHasWeights(CadBoolEntry value)
    {
        hasWeights = value;
    }

    public CadDoubleProperty StartWidth()
    {
        return startWidth;
    }

    public void SetStartWidth(CadDoubleProperty value)
    {
        startWidth = value;
    }

    public CadDoubleProperty Weight()
    {
        return weight;
    }

    public void SetWeight(CadDoubleProperty value)
    {
        weight = value;
    }

    public CadBoolEntry IsPeriodic()
    {
        return isPeriodic;
    }

    public void SetIsPeriodic(CadBoolEntry value)
    {
        isPeriodic = value;
    }

    public CadShortEntry Version()
    {
        return version;
    }

    public void SetVersion(CadShortEntry value)
    {
        version = value;
    }

    public CadBoolEntry HasTrim()
    {
        return hasTrim;
    }

    public void SetHasTrim(CadBoolEntry value)
    {
        hasTrim = value;
    }

    public CadBoolEntry IsPlanar()
    {
        return isPlanar;
    }

    public void SetIsPlanar(CadBoolEntry value)
    {
        isPlanar = value;
    }

    public CadBoolEntry HasTangents()
    {
        return hasTangents;
    }

    public void SetHasTangents(CadBoolEntry value)
    {
        hasTangents = value;
    }

    public CadDoubleProperty Tolerance()
    {
        return tolerance;
    }

    public void SetTolerance(CadDoubleProperty value)
    {
        tolerance = value;
    }

    public CadDoubleProperty EndWidth()
    {
        return endWidth;
    }

    public void SetEndWidth(CadDoubleProperty value)
    {
        endWidth = value;
    }

    public List<CadDoubleProperty> KnotValues()
    {
        return knotValues;
    }

    /// <summary>
    /// Replaces the list that WriteEntityData iterates, so the constructor's capacity-16 list is
    /// dropped.
    /// </summary>
    public void SetKnotValues(List<CadDoubleProperty> value)
    {
        knotValues = value;
    }

    public CadBoolEntry HasEndCap()
    {
        return hasEndCap;
    }

    public void SetHasEndCap(CadBoolEntry value)
    {
        hasEndCap = value;
    }

    #region CadEntity Overrides

    public override EntityKind GetRule()
    {
        return EntityKind.LoftedSurface;
    }

    /// <summary>
    /// Visitors are routed to VisitEntity63 for this entity.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity63(this);
    }

    /// <summary>
    /// The base fields come first, then the body, then the cmfj pair carrying the shared
    /// StringTable key, then knots, then the attributes. Reordering these calls reorders the
    /// output.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        WriteEntity(writer, stream, string.Empty, false);
        WriteEntityBody(writer, stream);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674068), CadConsts.CadAcadVersion.NONE, 3, 1);
        foreach (CadDoubleProperty knotValue in KnotValues())
        {
            // The tag text comes from int.ToString on 40. The cast to CadObjectBase selects the
            // cmfj overload that takes an object value.
            writer.cmfj(stream, 40.ToString(), (CadObjectBase)knotValue, CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        writer.WriteValue(stream, Version());
        writer.WriteValue(stream, Tolerance());
        writer.WriteValue(stream, StartWidth());
        writer.WriteValue(stream, EndWidth());
        writer.WriteValue(stream, Weight());
        writer.WriteValue(stream, IsClosed());
        writer.WriteValue(stream, IsPeriodic());
        writer.WriteValue(stream, IsRational());
        writer.WriteValue(stream, IsPlanar());
        writer.WriteValue(stream, HasWeights());
        writer.WriteValue(stream, HasTangents());
        writer.WriteValue(stream, HasTrim());
        writer.WriteValue(stream, HasEndCap());
        writer.WriteExtendedData(stream, GetHeader());
    }

    #endregion
}
