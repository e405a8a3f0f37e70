/*
 * Holds the settings of a view record as typed property objects, and the constructor builds them
 * against one owner key that it decodes once. Single-valued settings come from
 * ColumnFactory.CreateAndRegisterColumn, which is given a group code, this record and the key;
 * each result is cast to the property type the field expects. Points with two or three coordinates
 * are built as BindablePoint or Vector3D from their group codes, then passed the key and this
 * record through SaveTo. After construction, callers read or replace each setting through plain
 * properties, and Accept hands the whole record to a RecordVisitor.
 */
using System.Collections.Generic;

/// <summary>
/// A view record of a CAD drawing with its viewing, snap, grid and lighting settings.
/// </summary>
[Tag]
internal sealed class ViewRecord : DwgObjectBase
{
    /// <summary>
    /// Backs Name and is filled from the column created for group code Cad002.
    /// </summary>
    private StringProperty m_name;
    private ShortProperty m_flags;
    /// <summary>
    /// Backs LowerLeft, a point built from two group codes and then passed to SaveTo.
    /// </summary>
    private BindablePoint m_lowerLeft;
    private BindablePoint m_upperRight;
    private BindablePoint m_centerPoint;
    private BindablePoint m_snapPoint;
    private BindablePoint m_snapSpacing;
    private BindablePoint m_gridSpacing;
    /// <summary>
    /// Backs ViewDirection, a three-code vector passed to SaveTo like the other Vector3D fields.
    /// </summary>
    private Vector3D m_viewDirection;
    private Vector3D m_viewTargetPoint;
    private DoubleProperty m_lensLength;
    private DoubleProperty m_frontClipping;
    private DoubleProperty m_backClipping;
    private DoubleProperty m_viewHeight;
    /// <summary>
    /// Backs ViewAspectRatio; the constructor writes this field directly rather than going through
    /// the property.
    /// </summary>
    private DoubleProperty m_viewAspectRatio;
    private DoubleProperty m_snapRotationAngle;
    private DoubleProperty m_viewTwistAngle;
    private ShortProperty m_circleSides;
    private ShortProperty m_fastZoom;
    /// <summary>
    /// Backs BitFlags; the constructor does not set it, so it stays null until something assigns
    /// it.
    /// </summary>
    private ShortProperty m_bitFlags;
    private StringProperty m_styleSheet;
    private ShortProperty m_renderMode;
    private ShortProperty m_viewMode;
    private ShortProperty m_ucsIcon;
    private ShortProperty m_gridOnOff;
    private ShortProperty m_snapOnOff;
    private ShortProperty m_snapStyle;
    private ShortProperty m_snapIsopair;
    /// <summary>
    /// The three UCS vectors each take three group codes: Cad110/120/130 for the origin,
    /// Cad111/121/131 for the X axis, and Cad112/122/132 for the Y axis.
    /// </summary>
    private Vector3D m_ucsOrigin;
    private Vector3D m_ucsXaxis;
    private Vector3D m_ucsYaxis;
    private StringProperty m_ucsHandle;
    private StringProperty m_ucsBaseHandle;
    private ShortProperty m_ucsType;
    private DoubleProperty m_elevation;
    private ShortProperty m_shadePlotSetting;
    private ShortProperty m_majorGridLines;
    private StringProperty m_backgroundHandle;
    private StringProperty m_shadeHandle;
    private StringProperty m_visualStyleHandle;
    private BoolProperty m_defaultLights;
    private ShortProperty m_defaultLightType;
    private DoubleProperty m_tableContrast;
    private DoubleProperty m_tableBrightness;
    private ShortProperty m_ambientColor1;
    private IntProperty m_ambientColor2;
    private StringProperty m_ambientColor3;
    /// <summary>
    /// Holds the Cad045 column, which is kept apart from LensLength (Cad042).
    /// </summary>
    private DoubleProperty m_lensProperty;
    /// <summary>
    /// Both frozen-layer lists start empty, and the constructor registers no column for them.
    /// </summary>
    private List<StringProperty> m_softFrozenLayerObject;
    private List<StringProperty> m_hardFrozenLayerObject;
    private ShortProperty m_sectionFlag;
    private ShortProperty m_visualMode;
    private StringProperty m_shadowHandle;
    /// <summary>
    /// A plain flag, not a registered column. The constructor sets it to true, so it is not among
    /// the values the factory builds.
    /// </summary>
    private bool m_useAspectRatio;

    /// <summary>
    /// Creates the record and registers all of its columns.
    /// </summary>
    public ViewRecord()
    {
        // Decoded once and reused for every registration below, so every column and point of this
        // record shares the same owner key.
        string ownerKey = StringDecoder.DecodeString(312965243);
        // Set before any columns are built, so it is already true however registration ends.
        m_useAspectRatio = true;
        // Each factory result is cast to the field's type. If the factory returns another type for
        // a code, the cast throws InvalidCastException and the record is never built.
        Name = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, ownerKey);
        m_fastZoom = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, ownerKey);
        m_snapOnOff = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, this, ownerKey);
        m_snapStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad077, this, ownerKey);
        m_snapIsopair = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad078, this, ownerKey);
        m_visualMode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad065, this, ownerKey);
        m_sectionFlag = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad060, this, ownerKey);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Name2, this, ownerKey);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad1070, this, ownerKey);
        // Assigned through the Flags property, which only stores the reference in m_flags. This
        // works the same as writing the field.
        Flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, ownerKey);

        // The point is created and stored in the property first, and SaveTo comes second. The
        // property therefore already refers to the object that gets the owner key and this record.
        LowerLeft = new BindablePoint(CadGroupCode.Cad010, CadGroupCode.Cad020);
        // Passes the owner key and this record to the point, the same two values the factory calls
        // receive.
        LowerLeft.SaveTo(ownerKey, this);
        UpperRight = new BindablePoint(CadGroupCode.Cad011, CadGroupCode.Cad021);
        UpperRight.SaveTo(ownerKey, this);
        CenterPoint = new BindablePoint(CadGroupCode.Cad012, CadGroupCode.Cad022);
        CenterPoint.SaveTo(ownerKey, this);
        SnapPoint = new BindablePoint(CadGroupCode.Cad013, CadGroupCode.Cad023);
        SnapPoint.SaveTo(ownerKey, this);
        SnapSpacing = new BindablePoint(CadGroupCode.Cad014, CadGroupCode.Cad024);
        SnapSpacing.SaveTo(ownerKey, this);
        GridSpacing = new BindablePoint(CadGroupCode.Cad015, CadGroupCode.Cad025);
        GridSpacing.SaveTo(ownerKey, this);
        // Vector3D takes three group codes where BindablePoint takes two, but it is handed to
        // SaveTo in the same way.
        ViewDirection = new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036);
        ViewDirection.SaveTo(ownerKey, this);
        ViewTargetPoint = new Vector3D(CadGroupCode.Cad017, CadGroupCode.Cad027, CadGroupCode.Cad037);
        ViewTargetPoint.SaveTo(ownerKey, this);

        // Built before LensLength. Both are separate DoubleProperty columns on their own group
        // codes.
        m_lensProperty = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, ownerKey);
        LensLength = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, ownerKey);
        FrontClipping = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, ownerKey);
        BackClipping = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, ownerKey);
        ViewHeight = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, ownerKey);
        // Written to the field directly; since the ViewAspectRatio setter only assigns, the result
        // is the same.
        m_viewAspectRatio = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, ownerKey);
        SnapRotationAngle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, ownerKey);
        ViewTwistAngle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad051, this, ownerKey);
        CircleSides = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, ownerKey);
        m_gridOnOff = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, this, ownerKey);
        // Fresh lists created here, so both properties return an empty, non-null list until
        // entries are added.
        m_softFrozenLayerObject = new List<StringProperty>();
        m_hardFrozenLayerObject = new List<StringProperty>();
        // Cad001 is the group code given for the style sheet string.
        StyleSheet = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, ownerKey);
        RenderMode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, ownerKey);
        ViewMode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, ownerKey);
        UcsIcon = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad074, this, ownerKey);

        // The UCS vectors follow the same two steps as the view points: construct from the codes,
        // then SaveTo with the owner key and this record.
        UcsOrigin = new Vector3D(CadGroupCode.Cad110, CadGroupCode.Cad120, CadGroupCode.Cad130);
        UcsOrigin.SaveTo(ownerKey, this);
        UcsXaxis = new Vector3D(CadGroupCode.Cad111, CadGroupCode.Cad121, CadGroupCode.Cad131);
        UcsXaxis.SaveTo(ownerKey, this);
        UcsYaxis = new Vector3D(CadGroupCode.Cad112, CadGroupCode.Cad122, CadGroupCode.Cad132);
        UcsYaxis.SaveTo(ownerKey, this);

        // The UCS handle and base handle are string columns on Cad345 and Cad346.
        UcsHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad345, this, ownerKey);
        UcsBaseHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad346, this, ownerKey);
        UcsType = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad079, this, ownerKey);
        Elevation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad146, this, ownerKey);
        ShadePlotSetting = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, this, ownerKey);
        MajorGridLines = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad061, this, ownerKey);
        BackgroundHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad332, this, ownerKey);
        ShadeHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad333, this, ownerKey);
        VisualStyleHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad348, this, ownerKey);
        // Cast to BoolProperty, the only boolean column in the record; a different runtime type
        // here also makes the cast throw.
        DefaultLights = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, ownerKey);
        DefaultLightType = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad282, this, ownerKey);
        TableBrightness = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, this, ownerKey);
        TableContrast = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, this, ownerKey);
        // The three ambient color parts use three property types (short, int and string) on
        // Cad063, Cad421 and Cad431. Each cast must match what the factory returns for its code.
        AmbientColor1 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad063, this, ownerKey);
        AmbientColor2 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad421, this, ownerKey);
        AmbientColor3 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad431, this, ownerKey);
        // The last column created. It is written straight to m_shadowHandle, which the
        // ShadowHandle property exposes.
        m_shadowHandle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad361, this, ownerKey);
    }

    /// <summary>
    /// Like every property here, the setter only swaps the stored reference. It does not call
    /// ColumnFactory or SaveTo, so a replacement object does not go through the registration the
    /// constructor performs.
    /// </summary>
    public StringProperty ShadowHandle
    {
        get { return m_shadowHandle; }
        set { m_shadowHandle = value; }
    }

    public ShortProperty VisualMode
    {
        get { return m_visualMode; }
        set { m_visualMode = value; }
    }

    public ShortProperty SectionFlag
    {
        get { return m_sectionFlag; }
        set { m_sectionFlag = value; }
    }

    /// <summary>
    /// Returns the live list, so callers add or remove entries on the record's own list. Assigning
    /// replaces the list outright, and null is accepted.
    /// </summary>
    public List<StringProperty> SoftFrozenLayerObject
    {
        get { return m_softFrozenLayerObject; }
        set { m_softFrozenLayerObject = value; }
    }

    public List<StringProperty> HardFrozenLayerObject
    {
        get { return m_hardFrozenLayerObject; }
        set { m_hardFrozenLayerObject = value; }
    }

    public DoubleProperty LensProperty
    {
        get { return m_lensProperty; }
        set { m_lensProperty = value; }
    }

    public StringProperty Name
    {
        get { return m_name; }
        set { m_name = value; }
    }

    public ShortProperty Flags
    {
        get { return m_flags; }
        set { m_flags = value; }
    }

    /// <summary>
    /// Replacing the point swaps the reference only. The new point is not passed to SaveTo by this
    /// setter.
    /// </summary>
    public BindablePoint LowerLeft
    {
        get { return m_lowerLeft; }
        set { m_lowerLeft = value; }
    }

    public BindablePoint UpperRight
    {
        get { return m_upperRight; }
        set { m_upperRight = value; }
    }

    public BindablePoint CenterPoint
    {
        get { return m_centerPoint; }
        set { m_centerPoint = value; }
    }

    public BindablePoint SnapPoint
    {
        get { return m_snapPoint; }
        set { m_snapPoint = value; }
    }

    public BindablePoint SnapSpacing
    {
        get { return m_snapSpacing; }
        set { m_snapSpacing = value; }
    }

    public BindablePoint GridSpacing
    {
        get { return m_gridSpacing; }
        set { m_gridSpacing = value; }
    }

    /// <summary>
    /// Same rule as the points: assigning a new vector does not call SaveTo on it.
    /// </summary>
    public Vector3D ViewDirection
    {
        get { return m_viewDirection; }
        set { m_viewDirection = value; }
    }

    public Vector3D ViewTargetPoint
    {
        get { return m_viewTargetPoint; }
        set { m_viewTargetPoint = value; }
    }

    public DoubleProperty LensLength
    {
        get { return m_lensLength; }
        set { m_lensLength = value; }
    }

    public DoubleProperty ViewAspectRatio
    {
        get { return m_viewAspectRatio; }
        set { m_viewAspectRatio = value; }
    }

    /// <summary>
    /// The only setting held as a plain value rather than a property object; it defaults to true
    /// from the constructor.
    /// </summary>
    public bool UseAspectRatio
    {
        get { return m_useAspectRatio; }
        set { m_useAspectRatio = value; }
    }

    public DoubleProperty FrontClipping
    {
        get { return m_frontClipping; }
        set { m_frontClipping = value; }
    }

    public DoubleProperty BackClipping
    {
        get { return m_backClipping; }
        set { m_backClipping = value; }
    }

    public DoubleProperty ViewHeight
    {
        get { return m_viewHeight; }
        set { m_viewHeight = value; }
    }

    public DoubleProperty SnapRotationAngle
    {
        get { return m_snapRotationAngle; }
        set { m_snapRotationAngle = value; }
    }

    public DoubleProperty ViewTwistAngle
    {
        get { return m_viewTwistAngle; }
        set { m_viewTwistAngle = value; }
    }

    public ShortProperty CircleSides
    {
        get { return m_circleSides; }
        set { m_circleSides = value; }
    }

    public ShortProperty FastZoom
    {
        get { return m_fastZoom; }
        set { m_fastZoom = value; }
    }

    public ShortProperty GridOnOff
    {
        get { return m_gridOnOff; }
        set { m_gridOnOff = value; }
    }

    /// <summary>
    /// Nothing in the constructor fills this, so it returns null until a value is assigned.
    /// </summary>
    public ShortProperty BitFlags
    {
        get { return m_bitFlags; }
        set { m_bitFlags = value; }
    }

    public StringProperty StyleSheet
    {
        get { return m_styleSheet; }
        set { m_styleSheet = value; }
    }

    public ShortProperty RenderMode
    {
        get { return m_renderMode; }
        set { m_renderMode = value; }
    }

    public ShortProperty ViewMode
    {
        get { return m_viewMode; }
        set { m_viewMode = value; }
    }

    public ShortProperty UcsIcon
    {
        get { return m_ucsIcon; }
        set { m_ucsIcon = value; }
    }

    public ShortProperty SnapOnOff
    {
        get { return m_snapOnOff; }
        set { m_snapOnOff = value; }
    }

    public ShortProperty SnapStyle
    {
        get { return m_snapStyle; }
        set { m_snapStyle = value; }
    }

    public ShortProperty SnapIsopair
    {
        get { return m_snapIsopair; }
        set { m_snapIsopair = value; }
    }

    public Vector3D UcsOrigin
    {
        get { return m_ucsOrigin; }
        set { m_ucsOrigin = value; }
    }

    public Vector3D UcsXaxis
    {
        get { return m_ucsXaxis; }
        set { m_ucsXaxis = value; }
    }

    public Vector3D UcsYaxis
    {
        get { return m_ucsYaxis; }
        set { m_ucsYaxis = value; }
    }

    public StringProperty UcsHandle
    {
        get { return m_ucsHandle; }
        set { m_ucsHandle = value; }
    }

    public StringProperty UcsBaseHandle
    {
        get { return m_ucsBaseHandle; }
        set { m_ucsBaseHandle = value; }
    }

    public ShortProperty UcsType
    {
        get { return m_ucsType; }
        set { m_ucsType = value; }
    }

    public DoubleProperty Elevation
    {
        get { return m_elevation; }
        set { m_elevation = value; }
    }

    public ShortProperty ShadePlotSetting
    {
        get { return m_shadePlotSetting; }
        set { m_shadePlotSetting = value; }
    }

    public ShortProperty MajorGridLines
    {
        get { return m_majorGridLines; }
        set { m_majorGridLines = value; }
    }

    public StringProperty BackgroundHandle
    {
        get { return m_backgroundHandle; }
        set { m_backgroundHandle = value; }
    }

    public StringProperty ShadeHandle
    {
        get { return m_shadeHandle; }
        set { m_shadeHandle = value; }
    }

    public StringProperty VisualStyleHandle
    {
        get { return m_visualStyleHandle; }
        set { m_visualStyleHandle = value; }
    }

    public BoolProperty DefaultLights
    {
        get { return m_defaultLights; }
        set { m_defaultLights = value; }
    }

    public ShortProperty DefaultLightType
    {
        get { return m_defaultLightType; }
        set { m_defaultLightType = value; }
    }

    public DoubleProperty TableContrast
    {
        get { return m_tableContrast; }
        set { m_tableContrast = value; }
    }

    public DoubleProperty TableBrightness
    {
        get { return m_tableBrightness; }
        set { m_tableBrightness = value; }
    }

    public ShortProperty AmbientColor1
    {
        get { return m_ambientColor1; }
        set { m_ambientColor1 = value; }
    }

    public IntProperty AmbientColor2
    {
        get { return m_ambientColor2; }
        set { m_ambientColor2 = value; }
    }

    public StringProperty AmbientColor3
    {
        get { return m_ambientColor3; }
        set { m_ambientColor3 = value; }
    }

    /// <summary>
    /// Lets the visitor process this record.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        // Double dispatch: the visitor's VisitRecord80 overload receives this record with its
        // exact type, so the visitor can read all the settings above.
        visitor.VisitRecord80(this);
    }
}
