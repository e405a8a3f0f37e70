/*
 * Stores the attributes of a spatial filter object and exposes each one through a get/set pair
 * that returns or replaces the stored reference directly. The constructor sets the object type
 * first. It then creates the clip, point, flag and scale attributes for their group codes,
 * registering the factory-made attributes and both points on this entity under one string-table
 * key. AcceptPrimary hands the entity to its visitor method.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Cad SPATIAL_FILTER entity.
/// </summary>
[Label]
internal sealed partial class CadSpatialFilter : CadEntity8
{
    public CadSpatialFilter()
    {
        SetObjectType(CadConsts.CadObjectTypeName.SPATIAL_FILTER);
        clipFlags = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070, this, StringTable.GetString(1522675297));
        clipPoints = new List<CadPoint2D>();
        // Origin and normal are 3D points, each built from three group codes and registered with
        // SaveTo right after creation.
        origin = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
        origin.SaveTo(StringTable.GetString(1522675297), this);

        normal = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        normal.SaveTo(StringTable.GetString(1522675297), this);

        frontClip = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071, this, StringTable.GetString(1522675297));
        backClip = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad072, this, StringTable.GetString(1522675297));

        // Thickness is constructed directly from its group code, not through the factory, and is
        // not registered under the string-table key.
        thickness = new CadDoubleProperty(CadEntityAttribute.Cad040);

        showFlags = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad073, this, StringTable.GetString(1522675297));
        scale = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad041, this, StringTable.GetString(1522675297));

        // Like the clip point list, the scale list starts empty rather than null.
        scaleList = new List<CadDoubleProperty>();
    }

    public CadPoint GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(CadPoint value)
    {
        this.origin = value;
    }

    public CadShortEntry GetClipFlags()
    {
        return this.clipFlags;
    }

    public void SetClipFlags(CadShortEntry value)
    {
        this.clipFlags = value;
    }

    public List<CadPoint2D> GetClipPoints()
    {
        return this.clipPoints;
    }

    public void SetClipPoints(List<CadPoint2D> value)
    {
        // Stores the given list itself, so later changes the caller makes to it show through
        // GetClipPoints; null is stored as is.
        this.clipPoints = value;
    }

    public CadPoint GetNormal()
    {
        return this.normal;
    }

    public void SetNormal(CadPoint value)
    {
        this.normal = value;
    }

    public CadShortEntry GetFrontClip()
    {
        return this.frontClip;
    }

    public void SetFrontClip(CadShortEntry value)
    {
        this.frontClip = value;
    }

    public CadShortEntry GetBackClip()
    {
        return this.backClip;
    }

    public void SetBackClip(CadShortEntry value)
    {
        this.backClip = value;
    }

    public CadDoubleProperty GetThickness()
    {
        return this.thickness;
    }

    public void SetThickness(CadDoubleProperty value)
    {
        this.thickness = value;
    }

    public CadShortEntry GetShowFlags()
    {
        return this.showFlags;
    }

    public void SetShowFlags(CadShortEntry value)
    {
        this.showFlags = value;
    }

    public CadDoubleProperty GetScale()
    {
        return this.scale;
    }

    public void SetScale(CadDoubleProperty value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Returns the stored list itself, not a copy.
    /// </summary>
    public List<CadDoubleProperty> GetScaleList()
    {
        return this.scaleList;
    }

    public void SetScaleList(List<CadDoubleProperty> value)
    {
        this.scaleList = value;
    }

    /// <summary>
    /// The visitor receives this entity through its VisitEntity40 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity40(this);
    }

    private List<CadPoint2D> clipPoints;
    private CadPoint origin;
    private CadPoint normal;
}
