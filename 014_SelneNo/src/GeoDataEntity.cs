/*
 * Holds a GEODATA CAD object as scalar attributes, three 3D points, one 2D point, two lists of 2D
 * points and three lists of integer attributes. The constructor sets the object type, then creates
 * each scalar attribute through CadAttributeFactory.aseg with its group code, this entity and one
 * shared string-table entry. Each point is first built from its group codes and then handed to
 * SaveTo with that same entry and entity, and every list starts empty. The Get/Set pairs expose
 * and replace the stored objects directly, and AcceptPrimary routes visitors to VisitEntity46.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class GeoDataEntity : CadEntity8
{
    /// <summary>
    /// The 3D points use X, Y and Z codes Cad010/020/030, Cad011/021/031 and Cad210/220/230, and
    /// the 2D point uses Cad012/022.
    /// </summary>
    private CadPoint referencePoint;
    private CadPoint designPoint;
    private CadPoint2D designPlanePoint;
    private CadPoint sourcePoint;
    /// <summary>
    /// Both point lists start empty and this class never adds to them; callers fill them through
    /// the returned references or replace them with the setters.
    /// </summary>
    private List<CadPoint2D> designPoints2D;
    private List<CadPoint2D> sourcePoints2D;

    public GeoDataEntity()
    {
        this.SetObjectType(CadConsts.CadObjectTypeName.GEODATA);
        // Each factory result is cast to its concrete attribute type, so a factory result of
        // another type for a code throws InvalidCastException during construction. Every attribute
        // and point below is given the same string-table entry.
        this.version = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522674003));
        this.coordinateType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522674003));
        this.hostBlockHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad330, this, StringTable.GetString(1522674003));
        // A point needs both steps: construction only assigns group codes, and SaveTo is where it
        // is passed to this entity.
        this.referencePoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        this.referencePoint.SaveTo(StringTable.GetString(1522674003), this);
        this.designPoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        this.designPoint.SaveTo(StringTable.GetString(1522674003), this);
        this.designPlanePoint = new CadPoint2D(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022);
        this.designPlanePoint.SaveTo(StringTable.GetString(1522674003), this);
        this.horizontalScale = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, this, StringTable.GetString(1522674003));
        this.verticalScale = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522674003));
        // The mesh point and face counts (Cad091, Cad092) are stored as attributes only; no
        // collection here is sized from them.
        this.meshPointCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, StringTable.GetString(1522674003));
        this.meshFaceCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092, this, StringTable.GetString(1522674003));
        this.sourcePoint = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
        this.sourcePoint.SaveTo(StringTable.GetString(1522674003), this);
        this.sourceUnitCode = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad095, this, StringTable.GetString(1522674003));
        this.hasCoordinateSystem = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad294, this, StringTable.GetString(1522674003));
        this.minXValue = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad141, this, StringTable.GetString(1522674003));
        this.maxXValue = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad142, this, StringTable.GetString(1522674003));
        this.scaleValue = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad143, this, StringTable.GetString(1522674003));
        this.sourceHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad301, this, StringTable.GetString(1522674003));
        this.targetHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad302, this, StringTable.GetString(1522674003));
        this.parameterHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad305, this, StringTable.GetString(1522674003));
        this.bindingHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad306, this, StringTable.GetString(1522674003));
        this.extraHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad307, this, StringTable.GetString(1522674003));
        this.featureCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, StringTable.GetString(1522674003));
        // Lists are created empty, not left null, so the getters return a usable list unless a
        // setter has stored null.
        this.designPoints2D = new List<CadPoint2D>();
        this.sourcePoints2D = new List<CadPoint2D>();
        // pointCount is an independent attribute; nothing here keeps it equal to the number of
        // entries in the point lists.
        this.pointCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad096, this, StringTable.GetString(1522674003));
        // labels, descriptions and tags are lists of integer attributes with no link to
        // featureCount or any other count.
        this.labels = new List<CadInt32EntityProperty>();
        this.descriptions = new List<CadInt32EntityProperty>();
        this.tags = new List<CadInt32EntityProperty>();
    }

    /// <summary>
    /// Getters return the stored object itself, so changes made through it are seen by later getter
    /// calls without any setter.
    /// </summary>
    public CadInt32EntityProperty GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Setters only replace the field; unlike the constructor they neither call the factory nor
    /// pass the new object to SaveTo with this entity.
    /// </summary>
    public void SetVersion(CadInt32EntityProperty value)
    {
        this.version = value;
    }

    public CadShortEntry GetCoordinateType()
    {
        return this.coordinateType;
    }

    public void SetCoordinateType(CadShortEntry value)
    {
        this.coordinateType = value;
    }

    public CadStringEntry GetHostBlockHandle()
    {
        return this.hostBlockHandle;
    }

    public void SetHostBlockHandle(CadStringEntry value)
    {
        this.hostBlockHandle = value;
    }

    public CadPoint GetReferencePoint()
    {
        return this.referencePoint;
    }

    /// <summary>
    /// The replacement point keeps whatever group codes it was built with, which need not be
    /// Cad010/020/030.
    /// </summary>
    public void SetReferencePoint(CadPoint value)
    {
        this.referencePoint = value;
    }

    public CadPoint GetDesignPoint()
    {
        return this.designPoint;
    }

    public void SetDesignPoint(CadPoint value)
    {
        this.designPoint = value;
    }

    public CadPoint2D GetDesignPlanePoint()
    {
        return this.designPlanePoint;
    }

    public void SetDesignPlanePoint(CadPoint2D value)
    {
        this.designPlanePoint = value;
    }

    public CadDoubleProperty GetHorizontalScale()
    {
        return this.horizontalScale;
    }

    public void SetHorizontalScale(CadDoubleProperty value)
    {
        this.horizontalScale = value;
    }

    public CadDoubleProperty GetVerticalScale()
    {
        return this.verticalScale;
    }

    public void SetVerticalScale(CadDoubleProperty value)
    {
        this.verticalScale = value;
    }

    public CadInt32EntityProperty GetMeshPointCount()
    {
        return this.meshPointCount;
    }

    public void SetMeshPointCount(CadInt32EntityProperty value)
    {
        this.meshPointCount = value;
    }

    public CadInt32EntityProperty GetMeshFaceCount()
    {
        return this.meshFaceCount;
    }

    public void SetMeshFaceCount(CadInt32EntityProperty value)
    {
        this.meshFaceCount = value;
    }

    public CadPoint GetSourcePoint()
    {
        return this.sourcePoint;
    }

    public void SetSourcePoint(CadPoint value)
    {
        this.sourcePoint = value;
    }

    public CadInt32EntityProperty GetSourceUnitCode()
    {
        return this.sourceUnitCode;
    }

    public void SetSourceUnitCode(CadInt32EntityProperty value)
    {
        this.sourceUnitCode = value;
    }

    public CadBoolEntry GetHasCoordinateSystem()
    {
        return this.hasCoordinateSystem;
    }

    public void SetHasCoordinateSystem(CadBoolEntry value)
    {
        this.hasCoordinateSystem = value;
    }

    public CadDoubleProperty GetMinXValue()
    {
        return this.minXValue;
    }

    public void SetMinXValue(CadDoubleProperty value)
    {
        this.minXValue = value;
    }

    public CadDoubleProperty GetMaxXValue()
    {
        return this.maxXValue;
    }

    public void SetMaxXValue(CadDoubleProperty value)
    {
        this.maxXValue = value;
    }

    public CadDoubleProperty GetScaleValue()
    {
        return this.scaleValue;
    }

    public void SetScaleValue(CadDoubleProperty value)
    {
        this.scaleValue = value;
    }

    public CadStringEntry GetSourceHandle()
    {
        return this.sourceHandle;
    }

    public void SetSourceHandle(CadStringEntry value)
    {
        this.sourceHandle = value;
    }

    public CadStringEntry GetTargetHandle()
    {
        return this.targetHandle;
    }

    public void SetTargetHandle(CadStringEntry value)
    {
        this.targetHandle = value;
    }

    public CadStringEntry GetParameterHandle()
    {
        return this.parameterHandle;
    }

    public void SetParameterHandle(CadStringEntry value)
    {
        this.parameterHandle = value;
    }

    public CadStringEntry GetBindingHandle()
    {
        return this.bindingHandle;
    }

    public void SetBindingHandle(CadStringEntry value)
    {
        this.bindingHandle = value;
    }

    public CadStringEntry GetExtraHandle()
    {
        return this.extraHandle;
    }

    public void SetExtraHandle(CadStringEntry value)
    {
        this.extraHandle = value;
    }

    public CadInt32EntityProperty GetFeatureCount()
    {
        return this.featureCount;
    }

    public void SetFeatureCount(CadInt32EntityProperty value)
    {
        this.featureCount = value;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so adding to it changes this entity's design
    /// points.
    /// </summary>
    public List<CadPoint2D> GetDesignPoints2D()
    {
        return this.designPoints2D;
    }

    /// <summary>
    /// Stores the caller's list reference itself, so later changes the caller makes to that list
    /// show up here; null is accepted.
    /// </summary>
    public void SetDesignPoints2D(List<CadPoint2D> value)
    {
        this.designPoints2D = value;
    }

    public List<CadPoint2D> GetSourcePoints2D()
    {
        return this.sourcePoints2D;
    }

    public void SetSourcePoints2D(List<CadPoint2D> value)
    {
        this.sourcePoints2D = value;
    }

    public CadInt32EntityProperty GetPointCount()
    {
        return this.pointCount;
    }

    public void SetPointCount(CadInt32EntityProperty value)
    {
        this.pointCount = value;
    }

    public List<CadInt32EntityProperty> GetLabels()
    {
        return this.labels;
    }

    public void SetLabels(List<CadInt32EntityProperty> value)
    {
        this.labels = value;
    }

    public List<CadInt32EntityProperty> GetDescriptions()
    {
        return this.descriptions;
    }

    public void SetDescriptions(List<CadInt32EntityProperty> value)
    {
        this.descriptions = value;
    }

    public List<CadInt32EntityProperty> GetTags()
    {
        return this.tags;
    }

    public void SetTags(List<CadInt32EntityProperty> value)
    {
        this.tags = value;
    }

    /// <summary>
    /// Double dispatch: the visitor's VisitEntity46 overload receives this entity with its concrete
    /// type.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity46(this);
    }
}
