/*
 * Defines two entity classes that keep their properties as attribute entry objects identified by
 * CadEntityAttribute codes. CadEntity3 creates its entries in the constructor; its getters and
 * setters hand out or replace whole entry objects and lists, and a visitor reaches it through
 * AcceptPrimary. CadLight also builds its entries up front, but most of its accessors read and
 * write the value inside an entry rather than the entry itself. CadLight's WriteEntityData emits
 * the common entity part, a subclass marker, every light attribute in a fixed order and finally
 * the extended data. All factory-created entries in one class share a single string key, and the
 * writer passes that same key again.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadEntity3 : CadEntity8
{
    /// <summary>
    /// Starts as an empty list created in the constructor; SetExtendedData swaps the whole list.
    /// </summary>
    private List<CadEntityMap> _extendedData;

    public CadEntity3()
    {
        // The object type is set before any entry exists. Some entries are built directly from
        // their attribute code alone; the rest go through CadAttributeFactory with this entity as
        // owner and the same string key each time.
        SetObjectType(CadConsts.CadObjectTypeName.FIELD);
        this._handle = new CadStringEntry(CadEntityAttribute.Cad001);
        // The explicit cast throws InvalidCastException if the factory returns an entry of a
        // different type for this code.
        this._ownerHandle = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad002, this, StringTable.GetString(1522672751));
        this._reactorHandle = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad003, this, StringTable.GetString(1522672751));
        this._flags = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        this._colorIndex = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
        this._lineWeight = new CadInt32EntityProperty(CadEntityAttribute.Cad092);
        this._thickness = new CadInt32EntityProperty(CadEntityAttribute.Cad094);
        this._elevation = new CadInt32EntityProperty(CadEntityAttribute.Cad095);
        this._scale = new CadInt32EntityProperty(CadEntityAttribute.Cad096);
        this._material = new CadStringEntry(CadEntityAttribute.Cad300);
        // The vertex handle list and the vertex count entry are separate objects; nothing in this
        // class keeps the count equal to the list length.
        this._vertexHandles = new List<CadStringEntry>();
        this._vertexCount = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad097, this, StringTable.GetString(1522672751));
        // The child handle list likewise starts empty and is independent of the total count entry
        // created next.
        this._childHandles = new List<CadStringEntry>();
        this._totalCount = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad093, this, StringTable.GetString(1522672751));
        this._parentHandle = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad301, this, StringTable.GetString(1522672751));
        this._dictionaryHandle = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad009, this, StringTable.GetString(1522672751));
        this._version = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad098, this, StringTable.GetString(1522672751));
        this._extendedData = new List<CadEntityMap>();
    }

    public CadStringEntry GetMaterial()
    {
        return this._material;
    }

    /// <summary>
    /// Stores the given entry exactly as passed, without a null check and without going through
    /// CadAttributeFactory; the same holds for every setter in this class.
    /// </summary>
    public void SetMaterial(CadStringEntry value)
    {
        this._material = value;
    }

    /// <summary>
    /// Returns the stored entry object; reading the number it holds is left to the caller.
    /// </summary>
    public CadInt32EntityProperty GetScale()
    {
        return this._scale;
    }

    public void SetScale(CadInt32EntityProperty value)
    {
        this._scale = value;
    }

    public CadInt32EntityProperty GetElevation()
    {
        return this._elevation;
    }

    public void SetElevation(CadInt32EntityProperty value)
    {
        this._elevation = value;
    }

    public CadInt32EntityProperty GetThickness()
    {
        return this._thickness;
    }

    public void SetThickness(CadInt32EntityProperty value)
    {
        this._thickness = value;
    }

    public CadInt32EntityProperty GetLineWeight()
    {
        return this._lineWeight;
    }

    public void SetLineWeight(CadInt32EntityProperty value)
    {
        this._lineWeight = value;
    }

    public CadInt32EntityProperty GetColorIndex()
    {
        return this._colorIndex;
    }

    public void SetColorIndex(CadInt32EntityProperty value)
    {
        this._colorIndex = value;
    }

    /// <summary>
    /// Hands out the live List, a reference type, so adding to or clearing it changes this entity's
    /// extended data directly.
    /// </summary>
    public List<CadEntityMap> GetExtendedData()
    {
        return this._extendedData;
    }

    /// <summary>
    /// After this call the caller's list and the entity's list are the same object.
    /// </summary>
    public void SetExtendedData(List<CadEntityMap> value)
    {
        this._extendedData = value;
    }

    public CadInt32EntityProperty GetVersion()
    {
        return this._version;
    }

    public void SetVersion(CadInt32EntityProperty value)
    {
        this._version = value;
    }

    public CadStringEntry GetDictionaryHandle()
    {
        return this._dictionaryHandle;
    }

    public void SetDictionaryHandle(CadStringEntry value)
    {
        this._dictionaryHandle = value;
    }

    public CadStringEntry GetParentHandle()
    {
        return this._parentHandle;
    }

    public void SetParentHandle(CadStringEntry value)
    {
        this._parentHandle = value;
    }

    public CadInt32EntityProperty GetTotalCount()
    {
        return this._totalCount;
    }

    public void SetTotalCount(CadInt32EntityProperty value)
    {
        this._totalCount = value;
    }

    /// <summary>
    /// The returned list is the one the entity keeps, so callers can append child handles without
    /// calling SetChildHandles.
    /// </summary>
    public List<CadStringEntry> GetChildHandles()
    {
        return this._childHandles;
    }

    public void SetChildHandles(List<CadStringEntry> value)
    {
        this._childHandles = value;
    }

    public CadInt32EntityProperty GetVertexCount()
    {
        return this._vertexCount;
    }

    public void SetVertexCount(CadInt32EntityProperty value)
    {
        this._vertexCount = value;
    }

    /// <summary>
    /// As with the child handles, the live list is returned rather than a copy.
    /// </summary>
    public List<CadStringEntry> GetVertexHandles()
    {
        return this._vertexHandles;
    }

    public void SetVertexHandles(List<CadStringEntry> value)
    {
        this._vertexHandles = value;
    }

    /// <summary>
    /// The handle entry is the one built directly with code Cad001, not through the factory.
    /// </summary>
    public CadStringEntry GetHandle()
    {
        return this._handle;
    }

    public void SetHandle(CadStringEntry value)
    {
        this._handle = value;
    }

    public CadStringEntry GetOwnerHandle()
    {
        return this._ownerHandle;
    }

    public void SetOwnerHandle(CadStringEntry value)
    {
        this._ownerHandle = value;
    }

    public CadStringEntry GetReactorHandle()
    {
        return this._reactorHandle;
    }

    public void SetReactorHandle(CadStringEntry value)
    {
        this._reactorHandle = value;
    }

    public CadInt32EntityProperty GetFlags()
    {
        return this._flags;
    }

    public void SetFlags(CadInt32EntityProperty value)
    {
        this._flags = value;
    }

    /// <summary>
    /// The visitor receives this entity through VisitEntity45, so handling for this type lives in
    /// the visitor.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity45(this);
    }
}

[LabelAttribute]
internal sealed partial class CadLight : CadEntity5
{
    /// <summary>
    /// The two points are not factory-created entries; each is built from three attribute codes and
    /// handed to SaveTo in the constructor.
    /// </summary>
    private CadPoint _startPoint;
    private CadPoint _endPoint;

    public CadLight()
    {
        // Each scalar entry is created through CadAttributeFactory with this entity and one shared
        // string key, then cast to its expected entry type. SetEntityType runs last, after every
        // entry exists.
        this._entryCount = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad090, this, StringTable.GetString(1522673953));
        this._name = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad001, this, StringTable.GetString(1522673953));
        this._colorIndex = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad070, this, StringTable.GetString(1522673953));
        this._visible = (CadBoolEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad290, this, StringTable.GetString(1522673953));
        this._lightSource = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad063, this, StringTable.GetString(1522673953));
        this._intensity = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad421, this, StringTable.GetString(1522673953));
        this._enabled = (CadBoolEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad291, this, StringTable.GetString(1522673953));
        this._brightness = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad040, this, StringTable.GetString(1522673953));
        // Each point takes three codes, one per coordinate; SaveTo is called with the shared key
        // and this entity.
        this._startPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        this._startPoint.SaveTo(StringTable.GetString(1522673953), this);
        this._endPoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        this._endPoint.SaveTo(StringTable.GetString(1522673953), this);
        this._shadowType = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad072, this, StringTable.GetString(1522673953));
        this._castsShadow = (CadBoolEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad292, this, StringTable.GetString(1522673953));
        this._attenuationStart = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad041, this, StringTable.GetString(1522673953));
        this._attenuationEnd = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad042, this, StringTable.GetString(1522673953));
        this._targetX = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad050, this, StringTable.GetString(1522673953));
        this._targetY = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad051, this, StringTable.GetString(1522673953));
        this._active = (CadBoolEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad293, this, StringTable.GetString(1522673953));
        this._lightType = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad073, this, StringTable.GetString(1522673953));
        this._lightId = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad091, this, StringTable.GetString(1522673953));
        this._colorMode = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad280, this, StringTable.GetString(1522673953));
        SetEntityType(CadConsts.CadEntityTypeName.LIGHT);
    }

    /// <summary>
    /// Unlike most accessors here, the light source and intensity accessors hand out and replace
    /// the entry objects themselves rather than their values.
    /// </summary>
    public CadShortEntry GetLightSource()
    {
        return this._lightSource;
    }

    public void SetLightSource(CadShortEntry value)
    {
        this._lightSource = value;
    }

    public CadInt32EntityProperty GetIntensity()
    {
        return this._intensity;
    }

    public void SetIntensity(CadInt32EntityProperty value)
    {
        this._intensity = value;
    }

    /// <summary>
    /// Value accessors read and write through the entry created in the constructor; the entry
    /// object itself is never swapped by them.
    /// </summary>
    public int GetEntryCount()
    {
        return this._entryCount.GetValue52();
    }

    public void SetEntryCount(int value)
    {
        this._entryCount.SetValue(value);
    }

    public string GetName()
    {
        return this._name.GetValue52();
    }

    public void SetName(string value)
    {
        this._name.SetValue(value);
    }

    public short GetColorIndex()
    {
        return this._colorIndex.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        this._colorIndex.SetValue(value);
    }

    public bool IsVisible()
    {
        return this._visible.GetValue52();
    }

    public void SetVisible(bool value)
    {
        this._visible.SetValue(value);
    }

    /// <summary>
    /// Reads the entry for Cad291, which is separate from the visibility entry for Cad290.
    /// </summary>
    public bool IsEnabled2()
    {
        return this._enabled.GetValue52();
    }

    public void SetEnabled(bool value)
    {
        this._enabled.SetValue(value);
    }

    public double GetBrightness()
    {
        return this._brightness.GetValue52();
    }

    public void SetBrightness(double value)
    {
        this._brightness.SetValue(value);
    }

    public CadPoint GetStartPoint()
    {
        return this._startPoint;
    }

    /// <summary>
    /// Replaces the point object as given; SaveTo is not called again for the new point.
    /// </summary>
    public void SetStartPoint(CadPoint value)
    {
        this._startPoint = value;
    }

    public CadPoint GetEndPoint()
    {
        return this._endPoint;
    }

    /// <summary>
    /// Same as SetStartPoint: the replacement is stored directly without a SaveTo call.
    /// </summary>
    public void SetEndPoint(CadPoint value)
    {
        this._endPoint = value;
    }

    public short GetShadowType()
    {
        return this._shadowType.GetValue52();
    }

    public void SetShadowType(short value)
    {
        this._shadowType.SetValue(value);
    }

    public bool CastsShadow()
    {
        return this._castsShadow.GetValue52();
    }

    public void SetCastsShadow(bool value)
    {
        this._castsShadow.SetValue(value);
    }

    /// <summary>
    /// The attenuation start and end values live in two separate double entries, Cad041 and Cad042,
    /// with no check that one is below the other.
    /// </summary>
    public double GetAttenuationStart()
    {
        return this._attenuationStart.GetValue52();
    }

    public void SetAttenuationStart(double value)
    {
        this._attenuationStart.SetValue(value);
    }

    public double GetAttenuationEnd()
    {
        return this._attenuationEnd.GetValue52();
    }

    public void SetAttenuationEnd(double value)
    {
        this._attenuationEnd.SetValue(value);
    }

    /// <summary>
    /// The target X and Y values are single doubles with no Z value, unlike the two points.
    /// </summary>
    public double GetTargetX()
    {
        return this._targetX.GetValue52();
    }

    public void SetTargetX(double value)
    {
        this._targetX.SetValue(value);
    }

    public double GetTargetY()
    {
        return this._targetY.GetValue52();
    }

    public void SetTargetY(double value)
    {
        this._targetY.SetValue(value);
    }

    public bool IsActive()
    {
        return this._active.GetValue52();
    }

    public void SetActive(bool value)
    {
        this._active.SetValue(value);
    }

    public short GetLightType()
    {
        return this._lightType.GetValue52();
    }

    public void SetLightType(short value)
    {
        this._lightType.SetValue(value);
    }

    public int GetLightId()
    {
        return this._lightId.GetValue52();
    }

    public void SetLightId(int value)
    {
        this._lightId.SetValue(value);
    }

    public short GetColorMode()
    {
        return this._colorMode.GetValue52();
    }

    public void SetColorMode(short value)
    {
        this._colorMode.SetValue(value);
    }

    /// <summary>
    /// Writes in a fixed order: the shared entity part first, called with an empty string and
    /// false, then the subclass marker, then every attribute in the sequence below, and the
    /// extended data last. Reordering these calls changes the output.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        WriteEntity(writer, stream, string.Empty, false);
        writer.WriteSubclassMarker(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673953), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad090, GetEntryCount(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad001, GetName(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad070, GetColorIndex(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad290, IsVisible(), StringTable.GetString(1522673953));
        // Light source and intensity are written from their entry objects with WriteValue. The
        // other values go through WriteAttribute with EntityTable, their code and the shared key.
        writer.WriteValue(stream, GetLightSource());
        writer.WriteValue(stream, GetIntensity());
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad291, IsEnabled2(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad040, GetBrightness(), StringTable.GetString(1522673953));
        // Each point is written as three separate attributes, using the same codes the constructor
        // gave its coordinates.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad010, GetStartPoint().GetX(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad020, GetStartPoint().GetY(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad030, GetStartPoint().GetZ(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad011, GetEndPoint().GetX(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad021, GetEndPoint().GetY(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad031, GetEndPoint().GetZ(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad072, GetShadowType(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad292, CastsShadow(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad041, GetAttenuationStart(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad042, GetAttenuationEnd(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad050, GetTargetX(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad051, GetTargetY(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad293, IsActive(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad073, GetLightType(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad091, GetLightId(), StringTable.GetString(1522673953));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad280, GetColorMode(), StringTable.GetString(1522673953));
        // Extended data comes from GetHeader and is written after every light attribute.
        writer.WriteExtendedData(stream, GetHeader());
    }
}
