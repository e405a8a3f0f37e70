using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.Measurement;

namespace ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
///     Represents a cad entity base.
/// </summary>
[ComVisible(false)]
public abstract class CadEntityBase : CadOwnedObjectBase, IDrawingEntity, IMeasurableEntity

{
    /// <summary>
    /// Created on first read of ChildObjects, so null means no children were ever requested;
    /// HasChildObjects checks the field directly to avoid allocating an empty list.
    /// </summary>
    private List<CadEntityBase> childObjects;
    private List<CadAcDbAnnotScaleObjectContextData> contextDataAnnotationScaleObjects;
    private string layerName;
    internal string lineType;
    internal string material;
    internal ByteBitSet entityFlags;
    private string visualStyleHandle;
    private string layoutTabName;
    private string colorName;
    private string labelText;
    private string colorHandle;
    private string plotStyle;
    private byte[] proxyGraphicsData;
    private List<Cad3DPoint> boundCollection;
    private byte entmode;
    private byte ltypeNew;
    private byte _bd6;
    private bool isDetached;
    private bool isLocked;
    private string assocViewPortHandle;
    private string groupHandle;
    /// <summary>
    /// MinValue sentinels in these fields mean "not set": nullable properties return null for them,
    /// and defaulted properties substitute their default value.
    /// </summary>
    private long entitySize = long.MinValue;
    internal short colorId = short.MinValue;
    private int colorValue = int.MinValue;
    internal double lineScale = double.NaN;
    internal short lineWeightValue = short.MinValue;
    private int proxyBytesCount = int.MinValue;
    private sbyte shadowModeCode = sbyte.MinValue;
    private sbyte spaceModeCode = sbyte.MinValue;
    private int transparency = int.MinValue;
    internal sbyte visible = sbyte.MinValue;

    /// <summary>
    ///     Initializes a new instance of the <see cref="CadEntityBase"/> class.
    /// </summary>
    public CadEntityBase()
    {
        // Starts with the shared empty binary value rather than null, so ProxyData is non-null
        // until a caller assigns null.
        ProxyData = CadBinaryAttribute.EmptyBinaryData;
    }

    /// <summary>
    ///     Gets the identifier.
    /// </summary>
    /// <value>
    ///     The identifier.
    /// </value>
    public virtual string Id
    {
        get => ObjectHandle;
    }

    /// <summary>
    ///     Gets the composite entities.
    /// </summary>
    /// <value>
    ///     The composite entities.
    /// </value>
    public IEnumerable<IDrawingEntity> Childs => Array.Empty<IDrawingEntity>();

    /// <summary>
    ///     Gets or sets the visual style handle.
    /// </summary>
    /// <value>
    ///     The visual style handle.
    /// </value>
    [CadString(CadEntityAttribute.Cad348, CadParameterType.Optional, "AcDbEntity")]
    internal string VisualStyleHandle { get => visualStyleHandle; set => visualStyleHandle = value; }


    [CadLong(CadEntityAttribute.Cad160, CadParameterType.Optional, "AcDbEntity")]
    internal long? EntitySize
    {
        get
        {
            // long.MinValue is the unset marker, so a stored value of exactly long.MinValue cannot
            // be told apart from "not set".
            if (entitySize == long.MinValue)
            {
                return null;
            }

            return entitySize;
        }
        // Assigning null stores the sentinel again, returning the property to the unset state.
        set => entitySize = value.GetValueOrDefault(long.MinValue);

    }


    /// <summary>
    /// Gets the name of the entity type.
    /// </summary>
    /// <value>
    /// The name of the entity type.
    /// </value>
    public virtual CadEntityTypeName TypeName => CadEntityTypeName.NONE;
    /// <summary>
    /// Gets or sets the child objects.
    /// </summary>
    /// <value>
    /// The child objects.
    /// </value>
    public List<CadEntityBase> ChildObjects
    {
        get
        {
            if (childObjects == null)
            {
                childObjects = new List<CadEntityBase>();
            }

            return childObjects;
        }
        set => childObjects = value;
    }

    internal bool HasChildObjects()
    {
        return childObjects != null && childObjects.Count > 0;
    }

    /// <summary>
    /// Creates the list on first call; AnnotationScales returns an empty array without creating it
    /// when this was never called.
    /// </summary>
    internal List<CadAcDbAnnotScaleObjectContextData> GetAnnotationScaleObjects()
    {
        if (contextDataAnnotationScaleObjects == null)
        {
            contextDataAnnotationScaleObjects = new List<CadAcDbAnnotScaleObjectContextData>();
        }

        return contextDataAnnotationScaleObjects;
    }


    /// <summary>
    /// Gets the annotation scales defined in this object's ActDbContextDataManager dictionary.
    /// </summary>
    /// <value>
    /// The annotation scales.
    /// </value>
    public CadScale[] AnnotationScales
    {
        get
        {
            // An empty array, never null, so callers can iterate without a null check.
            if (contextDataAnnotationScaleObjects == null)
            {
                return Array.Empty<CadScale>();
            }

            List<CadScale> contextDataDefaultScales = new List<CadScale>();
            // Tracks scale names already taken, so several context entries with the same ScaleName
            // yield one scale, the first one met; entries whose GetScale is null are skipped and
            // do not reserve their name.
            HashSet<string> handles = new HashSet<string>();
            foreach (var cadAcDbAnnotScaleObjectContextData in contextDataAnnotationScaleObjects)
            {
                if (cadAcDbAnnotScaleObjectContextData.GetScale() != null)
                {
                    if (handles.Add(cadAcDbAnnotScaleObjectContextData.ScaleName))
                    {
                        contextDataDefaultScales.Add(cadAcDbAnnotScaleObjectContextData.GetScale());
                    }
                }
            }

            return contextDataDefaultScales.ToArray();
        }
    }

    /// <summary>
    ///     Gets or sets the color identifier.
    /// </summary>
    /// <value>
    ///     The color identifier.
    /// </value>
    [CadShort(CadEntityAttribute.Cad062, CadParameterType.Optional, "AcDbEntity", HasDefaultValue = true)]
    public short ColorId
    {
        // An unset colour reads as 256 while the field keeps its sentinel, so CopyFrom passes on
        // "unset" rather than a concrete 256.
        get => colorId == short.MinValue ? (short)256 : colorId;
        set => colorId = value;
    }

    /// <summary>
    /// Gets or sets the name of the layout tab.
    /// </summary>
    /// <value>
    /// The name of the layout tab.
    /// </value>
    [CadString(CadEntityAttribute.Cad410, CadParameterType.Optional, "AcDbEntity")]
    public string LayoutTabName
    {
        get => layoutTabName;
        set => layoutTabName = value;
    }

    /// <summary>
    /// Gets or sets the name of the color.
    /// </summary>
    /// <value>
    /// The name of the color.
    /// </value>
    [CadString(CadEntityAttribute.Cad430, CadParameterType.Optional, "AcDbEntity")]
    public string ColorName
    {
        get => colorName;
        set => colorName = value;
    }

    /// <summary>
    /// Gets or sets the color value.
    /// </summary>
    /// <value>
    /// The color value.
    /// </value>
    [CadInt(CadEntityAttribute.Cad420, CadParameterType.Optional, "AcDbEntity")]
    public int? ColorValue
    {
        get
        {
            if (colorValue == int.MinValue)
            {
                return null;
            }

            return colorValue;
        }
        // Null stores the sentinel; int.MinValue itself therefore reads back as null.
        set => colorValue = value.GetValueOrDefault(int.MinValue);
    }

    /// <summary>
    ///     Gets or sets the name of the layer.
    /// </summary>
    /// <value>
    ///     The name of the layer.
    /// </value>
    [CadString(CadEntityAttribute.Cad008, CadParameterType.MustHave, "AcDbEntity", HasDefaultValue = true)]
    public string LayerName
    {
        // Falls back to a resource string when no layer name was assigned; assigning null restores
        // the fallback.
        get => layerName != null ? layerName : ResourceStrings2.GetString(-923332216);
        set => layerName = value;
    }

    /// <summary>
    ///     Gets or sets the line scale.
    /// </summary>
    /// <value>
    ///     The line scale.
    /// </value>
    [CadDouble(CadEntityAttribute.Cad048, CadParameterType.Optional, "AcDbEntity", HasDefaultValue = true)]
    public double LineScale
    {
        // NaN marks "unset" and reads as 1.0; assigning NaN also makes the getter return 1.0.
        get => double.IsNaN(lineScale) ? 1.0 : lineScale;
        set => lineScale = value;
    }

    /// <summary>
    ///     Gets or sets the name of the line type.
    /// </summary>
    /// <value>
    ///     The name of the line type.
    /// </value>
    [CadString(CadEntityAttribute.Cad006, CadParameterType.Optional, "AcDbEntity", HasDefaultValue = true)]
    public string LineTypeName
    {
        // Same fallback pattern as LayerName; Material uses the same resource string.
        get => lineType != null ? lineType : ResourceStrings2.GetString(-923316879);
        set => lineType = value;
    }

    /// <summary>
    ///     Gets or sets the width of the line.
    /// </summary>
    /// <value>
    ///     The width of the line.
    /// </value>
    [CadShort(CadEntityAttribute.Cad370, CadParameterType.Optional, "AcDbEntity", HasDefaultValue = true)]
    public short LineWeight
    {
        // Zero and unset are stored the same way: the setter turns 0 into the sentinel, so both
        // read back as 0 and CopyFrom copies them as unset.
        get => lineWeightValue == short.MinValue ? (short)0 : lineWeightValue;
        set
        {
            lineWeightValue = value;
            if (lineWeightValue == (short)0)
            {
                lineWeightValue = short.MinValue;
            }
        }
    }

    /// <summary>
    ///     Gets or sets the material.
    /// </summary>
    /// <value>
    ///     The material.
    /// </value>
    [CadString(CadEntityAttribute.Cad347, CadParameterType.Optional, "AcDbEntity", HasDefaultValue = true)]
    public string Material
    {
        get => material != null ? material : ResourceStrings2.GetString(-923316879);
        set => material = value;
    }

    internal string GetLabelText()
    {
        return labelText;
    }


    internal void SetLabelText(string value)
    {
        labelText = value;
    }

    /// <summary>
    ///     Gets or sets the color handle.
    /// </summary>
    /// <value>
    ///     The color handle.
    /// </value>
    public string ColorHandle
    {
        get => colorHandle;
        set => colorHandle = value;
    }

    /// <summary>
    /// Gets or sets the plot style.
    /// </summary>
    /// <value>
    /// The plot style.
    /// </value>
    [CadString(CadEntityAttribute.Cad390, CadParameterType.Optional, "AcDbEntity")]
    public string PlotStyle
    {
        get => plotStyle;
        set => plotStyle = value;
    }

    /// <summary>
    ///     Gets or sets the number of proxy bytes.
    /// </summary>
    /// <value>
    ///     The number of proxy bytes.
    /// </value>
    [CadInt(CadEntityAttribute.Cad092, CadParameterType.Optional, "AcDbEntity")]
    public int? ProxyBytesCount
    {
        get
        {
            if (proxyBytesCount == int.MinValue)
            {
                return null;
            }

            return proxyBytesCount;
        }
        set => proxyBytesCount = value.GetValueOrDefault(int.MinValue);
    }

    /// <summary>
    ///     Gets or sets the proxy data.
    /// </summary>
    /// <value>
    ///     The proxy data.
    /// </value>
    [CadBinary(CadEntityAttribute.Cad310, CadParameterType.Optional, "AcDbEntity")]
    public byte[] ProxyData
    {
        get => proxyGraphicsData;
        set => proxyGraphicsData = value;
    }

    /// <summary>
    /// Gets or sets the shadow mode byte value.
    /// </summary>
    [CadShort(CadEntityAttribute.Cad284, CadParameterType.Optional, "AcDbEntity")]
    internal short? ShadowModeCode
    {
        get
        {
            if (shadowModeCode == sbyte.MinValue)
            {
                return null;
            }

            return shadowModeCode;
        }
        // The short is narrowed to sbyte, so values outside -128..127 wrap; -128 reads back as
        // null.
        set => shadowModeCode = (sbyte)value.GetValueOrDefault(sbyte.MinValue);
    }


    /// <summary>
    /// Gets the shadow mode.
    /// </summary>
    /// <value>
    /// The shadow mode.
    /// </value>
    public CadShadowMode? ShadowMode
    {
        get => ShadowModeCode.HasValue ? (CadShadowMode)ShadowModeCode.Value : default(CadShadowMode?);
        // Null clears the stored code; otherwise the enum's numeric value is stored through
        // ShadowModeCode.
        set => ShadowModeCode = value.HasValue ? (short)(int)value.Value : default(short?);
    }

    /// <summary>
    /// Gets or sets the space flag.
    /// </summary>
    /// <value>
    /// The space flag.
    /// </value>
    [CadShort(CadEntityAttribute.Cad067, CadParameterType.Optional, "AcDbEntity")]
    internal short? SpaceModeCode
    {
        get
        {
            if (spaceModeCode == sbyte.MinValue)
            {
                return null;
            }

            return spaceModeCode;
        }
        // Narrowed to sbyte like ShadowModeCode; -128 reads back as null.
        set => spaceModeCode = (sbyte)value.GetValueOrDefault(sbyte.MinValue);
    }

    /// <summary>
    /// Gets the space mode.
    /// </summary>
    /// <value>
    /// The space mode.
    /// </value>
    public CadEntitySpaceMode SpaceMode
    {
        // An unset code reads as 0, the same as an explicit 0.
        get => (CadEntitySpaceMode)(SpaceModeCode.GetValueOrDefault());
        set
        {
            // Only model and paper space map to codes 0 and 1; any other value throws, leaving the
            // stored code unchanged.
            switch (value)
            {
                case CadEntitySpaceMode.ModelSpace:
                    SpaceModeCode = 0;
                    break;
                case CadEntitySpaceMode.PaperSpace:
                    SpaceModeCode = 1;
                    break;
                default:
                    throw new CadException(ResourceStrings2.GetString(-923303195));
            }
        }
    }

    /// <summary>
    /// Gets or sets the boundary box.
    /// </summary>
    /// <value>
    /// The boundary box.
    /// </value>
    public List<Cad3DPoint> Bounds
    {
        get => boundCollection;
        set => boundCollection = value;
    }

    /// <summary>
    /// Gets or sets the transparency.
    /// </summary>
    /// <value>
    /// The transparency.
    /// </value>
    [CadInt(CadEntityAttribute.Cad440, CadParameterType.Optional, "AcDbEntity")]
    public int? Transparency
    {
        get
        {
            if (transparency == int.MinValue)
            {
                return null;
            }

            return transparency;
        }
        set => transparency = value.GetValueOrDefault(int.MinValue);
    }

    /// <summary>
    /// Gets or sets the invisibility.
    /// </summary>
    /// <value>
    /// The invisibility.
    /// </value>
    [CadShort(CadEntityAttribute.Cad060, CadParameterType.Optional, "AcDbEntity", HasDefaultValue = true)]
    public virtual short Visible
    {
        // An unset value reads as 0; the setter narrows to sbyte, so -128 reads back as 0.
        get => visible == sbyte.MinValue ? (short)0 : visible;
        set => visible = (sbyte)value;
    }

    /// <summary>
    /// Gets or sets the hyperlink.
    /// </summary>
    /// <value>
    /// The hyperlink.
    /// </value>
    public string Hyperlink { get => XdataContainer.Hyperlink; set => XdataContainer.Hyperlink = value; }

    /// <summary>
    /// Gets or sets the entmode.
    /// </summary>
    /// <value>
    /// The entmode.
    /// </value>
    public byte Entmode
    {
        get => entmode;
        set => entmode = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [x dir missing flag].
    /// </summary>
    /// <value>
    /// <c>true</c> if [x dir missing flag]; otherwise, <c>false</c>.
    /// </value>
    public bool XDirMissingFlag
    {
        // Bits 0 to 3 of entityFlags are shared by XDirMissingFlag, StorageFlag, IsByLayer and
        // IsNoLinks; each property uses its own bit.
        get => entityFlags[0];

        set => entityFlags[0] = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [storage flag].
    /// </summary>
    /// <value>
    /// <c>true</c> if [storage flag]; otherwise, <c>false</c>.
    /// </value>
    public override bool StorageFlag
    {
        get => entityFlags[1];

        set => entityFlags[1] = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is by layer.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is by layer; otherwise, <c>false</c>.
    /// </value>
    public bool IsByLayer
    {
        get => entityFlags[2];

        set => entityFlags[2] = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is no links.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is no links; otherwise, <c>false</c>.
    /// </value>
    public bool IsNoLinks
    {
        get => entityFlags[3];

        set => entityFlags[3] = value;
    }

    /// <summary>
    /// Gets or sets the line type flag.
    /// </summary>
    /// <value>
    /// The line type flag.
    /// </value>
    public byte LType
    {
        get => ltypeNew;
        set => ltypeNew = value;
    }

    /// <summary>
    /// Gets or sets the flags.
    /// </summary>
    /// <value>
    /// The flags.
    /// </value>
    public byte PlotStyleFlag
    {
        get => _bd6;
        set => _bd6 = value;
    }

    internal bool GetIsDetached()
    {
        return isDetached;
    }

    internal void SetIsDetached(bool value)
    {
        isDetached = value;
    }

    internal bool GetIsLocked()
    {
        return isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        isLocked = value;
    }


    /// <summary>
    /// Gets the assoc view port handle.
    /// </summary>
    /// <value>
    /// The assoc view port handle.
    /// </value>
    public string AssocViewPortHandle => assocViewPortHandle;

    internal void SetAssocViewPortHandle(string handle)
    {
        assocViewPortHandle = handle;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is assoc view port handle set.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is assoc view port handle set; otherwise, <c>false</c>.
    /// </value>
    public bool IsAssocViewPortHandleSet => !string.IsNullOrEmpty(AssocViewPortHandle);

    /// <summary>
    /// Gets or sets the group handle.
    /// </summary>
    /// <value>
    /// The group handle.
    /// </value>
    public string GroupHandle
    {
        get => groupHandle;

        set => groupHandle = value;
    }

    internal void DispatchToHandler(Image image, int size)
    {
        // With no handler nothing happens; a layout renderer draws this entity and ignores size,
        // and any other handler gets Resize(size).
        IRangeSet handler = ImageHandlerRegistry3.LoadImage(image, 0);
        if (handler != null)
        {
            if (handler is CadLayoutRenderer)
            {
                ((CadLayoutRenderer)handler).RenderEntity(this);
            }
            else
            {
                handler.Resize(size);
            }
        }
    }

    /// <summary>
    /// Runs the base copy first and then, only when the source is also an entity, copies the entity
    /// fields; a non-entity source leaves these fields unchanged.
    /// </summary>
    internal override void CopyFrom(CadObjectBase cadObject)
    {
        base.CopyFrom(cadObject);
        CadEntityBase obj = cadObject as CadEntityBase;
        if (obj != null)
        {
            SpaceModeCode = obj.SpaceModeCode;
            // Raw fields are copied instead of properties, so unset values stay unset and do not
            // become defaults such as 256, 1.0 or the fallback names.
            layerName = obj.layerName;
            lineType = obj.lineType;
            material = obj.material;
            colorId = obj.colorId;
            lineWeightValue = obj.lineWeightValue;
            lineScale = obj.lineScale;
            visible = obj.visible;
            ProxyBytesCount = obj.ProxyBytesCount;
            // The array reference is shared, so changes to its bytes show up in both entities.
            ProxyData = obj.ProxyData;
            layoutTabName = obj.layoutTabName;
            ColorValue = obj.ColorValue;
            ColorName = obj.ColorName;
            Transparency = obj.Transparency;
            PlotStyle = obj.PlotStyle;
            ShadowModeCode = obj.ShadowModeCode;
            EntitySize = obj.EntitySize;
            // Children, annotation scale data, label text, bounds, handles, flags and the detached
            // and locked states are not copied.
            VisualStyleHandle = obj.VisualStyleHandle;
        }
    }

    internal virtual bool ShouldDraw(IWatermarkable watermarkable)
    {
        return false;
    }

    internal virtual bool IsInBlock(CadBlockDictionary block, bool metaUpdated)
    {
        return false;
    }
}
