/*
 * Holds one class-style record as seven group-code-tagged properties and converts between its
 * class name and a DwgObjectKind. CreateForKind fills shared defaults and then sets a per-kind
 * object name, version and hidden flag. ResolveKind maps back through ToObjectKind, and each
 * supported kind's enum name is one of the accepted spellings, so a created record resolves to the
 * kind it was made from. The owner handle is handed out and replaced as a whole property object,
 * unlike the other values. Writing is passed on to a RecordVisitor.
 */
using System;

[TagAttribute]
internal sealed class ObjectRecord4
{
    /// <summary>
    /// Each property gets its own group code here. The accessor names below do not match the field
    /// names: m_code backs the class name, m_mode the object name, m_offset the subclass name,
    /// m_associatedObject the version, m_isResolved the locked flag and m_hasEntitiesCount the
    /// hidden flag.
    /// </summary>
    public ObjectRecord4()
    {
        this.m_code = new StringProperty(CadGroupCode.Cad001);
        this.m_mode = new StringProperty(CadGroupCode.Cad002);
        this.m_offset = new StringProperty(CadGroupCode.Cad003);
        this.m_associatedObject = new IntProperty(CadGroupCode.Cad090);
        this.m_associatedObject_Object = new IntProperty(CadGroupCode.Cad091);
        this.m_isResolved = new BoolProperty(CadGroupCode.Cad280);
        this.m_hasEntitiesCount = new BoolProperty(CadGroupCode.Cad281);
    }

    /// <summary>
    /// Depends on the class name having been set. A null class name makes ToObjectKind throw a
    /// NullReferenceException, and an unrecognised name yields DwgObjectKind.NONE.
    /// </summary>
    public DwgObjectKind ResolveKind() => ObjectRecord4.ToObjectKind(this.GetClassName());

    public string GetClassName() => this.m_code.Value;

    public void SetClassName(string value) => this.m_code.Value = value;

    public string GetObjectName() => this.m_mode.Value;

    public void SetObjectName(string value) => this.m_mode.Value = value;

    public string GetSubclassName() => this.m_offset.Value;

    public void SetSubclassName(string value) => this.m_offset.Value = value;

    public int GetVersion() => this.m_associatedObject.Value;

    public void SetVersion(int value) => this.m_associatedObject.Value = value;

    /// <summary>
    /// Returns the IntProperty object itself, so writing its Value changes this record directly, as
    /// CreateForKind does. SetOwnerHandle swaps the whole object, which is why that field is not
    /// readonly.
    /// </summary>
    public IntProperty GetOwnerHandle() => this.m_associatedObject_Object;

    public void SetOwnerHandle(IntProperty value) => this.m_associatedObject_Object = value;

    public bool GetIsLocked() => this.m_isResolved.Value;

    public void SetIsLocked(bool value) => this.m_isResolved.Value = value;

    public bool GetIsHidden() => this.m_hasEntitiesCount.Value;

    public void SetIsHidden(bool value) => this.m_hasEntitiesCount.Value = value;

    internal static DwgObjectKind ToObjectKind(string sValue)
    {
        // Matching ignores case because the input is first upper-cased with the invariant culture,
        // so "hatch" and "Hatch" both give HATCH.
        switch (sValue.ToUpperInvariant())
        {
            case "ACDBDICTIONARYWDFLT": return DwgObjectKind.ACDBDICTIONARYWDFLT;
            case "ACDBPLACEHOLDER": return DwgObjectKind.ACDBPLACEHOLDER;
            // Two spellings, with and without the underscore, map to the same kind.
            case "ARCALIGNEDTEXT":
            case "ARC_ALIGNEDTEXT": return DwgObjectKind.ARCALIGNEDTEXT;
            case "DICTIONARYVAR": return DwgObjectKind.DICTIONARYVAR;
            case "HATCH": return DwgObjectKind.HATCH;
            case "IDBUFFER": return DwgObjectKind.IDBUFFER;
            case "IMAGE": return DwgObjectKind.IMAGE;
            case "IMAGEDEF": return DwgObjectKind.IMAGEDEF;
            case "IMAGEDEF_REACTOR": return DwgObjectKind.IMAGEDEF_REACTOR;
            case "LAYER_INDEX": return DwgObjectKind.LAYER_INDEX;
            case "LAYOUT": return DwgObjectKind.LAYOUT;
            case "LWPOLYLINE": return DwgObjectKind.LWPOLYLINE;
            case "OBJECT_PTR": return DwgObjectKind.OBJECT_PTR;
            case "OLE2FRAME": return DwgObjectKind.OLE2FRAME;
            case "PLOTSETTINGS": return DwgObjectKind.PLOTSETTINGS;
            case "RASTERVARIABLES": return DwgObjectKind.RASTERVARIABLES;
            case "RTEXT": return DwgObjectKind.RTEXT;
            case "SORTENTSTABLE": return DwgObjectKind.SORTENTSTABLE;
            case "SPATIAL_INDEX": return DwgObjectKind.SPATIAL_INDEX;
            case "SPATIAL_FILTER": return DwgObjectKind.SPATIAL_FILTER;
            case "WIPEOUT": return DwgObjectKind.WIPEOUT;
            case "WIPEOUTVARIABLES": return DwgObjectKind.WIPEOUTVARIABLES;
            // Any other name falls through to NONE rather than throwing.
            default: return DwgObjectKind.NONE;
        }
    }

    internal static ObjectRecord4 CreateForKind(DwgObjectKind cType)
    {
        // These defaults apply to every supported kind: the class name is the enum member name,
        // the subclass name is "0", the owner handle value and version are 0, and the record is
        // neither locked nor hidden. The switch then overrides only what differs.
        var cHandle = new ObjectRecord4();

        cHandle.SetClassName(cType.ToString());
        cHandle.SetSubclassName("0");
        cHandle.GetOwnerHandle().Value = 0;
        cHandle.SetVersion(0);
        cHandle.SetIsLocked(false);
        cHandle.SetIsHidden(false);

        // Every case sets an object name, and some also mark the record hidden or set the version
        // to 127 or 1. For example, IMAGE ends with object name "1F6", version 127 and hidden
        // true, while LAYOUT keeps version 0 and hidden false.
        switch (cType)
        {
            case DwgObjectKind.ACDBDICTIONARYWDFLT:
                cHandle.SetObjectName("C");
                break;
            case DwgObjectKind.ACDBPLACEHOLDER:
                cHandle.SetObjectName("3");
                break;
            case DwgObjectKind.ARCALIGNEDTEXT:
                cHandle.SetObjectName("D");
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.DICTIONARYVAR:
                cHandle.SetObjectName("12");
                break;
            case DwgObjectKind.HATCH:
                cHandle.SetObjectName("56");
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.IDBUFFER:
                cHandle.SetObjectName("42");
                break;
            case DwgObjectKind.IMAGE:
                cHandle.SetObjectName("1F6");
                cHandle.SetVersion(127);
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.IMAGEDEF:
                cHandle.SetObjectName("21");
                break;
            case DwgObjectKind.IMAGEDEF_REACTOR:
                cHandle.SetObjectName("36");
                cHandle.SetVersion(1);
                break;
            case DwgObjectKind.LAYER_INDEX:
                cHandle.SetObjectName("2E");
                break;
            case DwgObjectKind.LAYOUT:
                cHandle.SetObjectName("1AB");
                break;
            case DwgObjectKind.LWPOLYLINE:
                cHandle.SetObjectName("6B");
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.OBJECT_PTR:
                cHandle.SetObjectName("7A");
                cHandle.SetVersion(1);
                break;
            case DwgObjectKind.OLE2FRAME:
                cHandle.SetObjectName("5C");
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.PLOTSETTINGS:
                cHandle.SetObjectName("1F0");
                break;
            case DwgObjectKind.RASTERVARIABLES:
                cHandle.SetObjectName("48");
                break;
            case DwgObjectKind.RTEXT:
                cHandle.SetObjectName("5E");
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.SORTENTSTABLE:
                cHandle.SetObjectName("52");
                break;
            case DwgObjectKind.SPATIAL_INDEX:
                cHandle.SetObjectName("21A");
                break;
            case DwgObjectKind.SPATIAL_FILTER:
                cHandle.SetObjectName("225");
                break;
            case DwgObjectKind.WIPEOUT:
                cHandle.SetObjectName("1F8");
                cHandle.SetVersion(127);
                cHandle.SetIsHidden(true);
                break;
            case DwgObjectKind.WIPEOUTVARIABLES:
                cHandle.SetObjectName("255");
                break;
            // NONE and any kind without a case throw NotSupportedException, so records can only be
            // created for the kinds listed above.
            default:
                throw new NotSupportedException();
        }

        return cHandle;
    }

    internal void Save(RecordVisitor cDgnWriter, bool bIsLast)
    {
        // The record writes nothing itself; output is left entirely to the visitor's
        // VisitRecord121, which receives this instance.
        cDgnWriter.VisitRecord121(this);
    }

    /// <summary>
    /// These are set once in the constructor and never reassigned, so the accessors always reach
    /// the same property objects.
    /// </summary>
    private readonly StringProperty m_code;
    private readonly StringProperty m_mode;
    private readonly StringProperty m_offset;
    private readonly IntProperty m_associatedObject;
    private IntProperty m_associatedObject_Object;
    private readonly BoolProperty m_isResolved;
    private readonly BoolProperty m_hasEntitiesCount;
}
