/*
 * Declares contracts and plain data shapes with no executable bodies: interfaces, enums of numeric
 * codes, small structs and classes made of public fields, delegates, two abstract bases and one
 * COM-imported interface. Nothing here runs on its own; behaviour comes from the classes that
 * implement these interfaces or fill these structs. The only static state is the set of readonly
 * fields in InterfaceIds. In the COM-imported interface, member order and the marshalling
 * attributes themselves shape runtime behaviour, because the runtime calls it through a native
 * vtable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Which Accept overload runs is decided at compile time from the static type of the argument, so a
/// visitor typed as IEntityVisitor3 reaches the first overload even if its object also implements
/// IVisitor2.
/// </summary>
internal interface IPageSink : ITitledItem, IStringProperty
{
    bool IsReady();
    void Accept(IEntityVisitor3 visitor);
    void Accept(IVisitor2 visitor);
}

/// <summary>
/// As a struct, copying a ChunkInfo2 copies the Data reference, so both copies share one array; a
/// default value has Length 0 and Data null, and nothing here ties Length to Data.Length.
/// </summary>
internal struct ChunkInfo2
{
    public int Length;
    public byte[] Data;
}

internal interface IDrawingNode2 : ITitled2, INamed2, IHintHolder
{
    bool IsVisible();
    IRenderable GetBounds();
    void SetBounds(IRenderable bounds);
    IShapeList GetShapes();
    IItemList GetItems();
    void Save(IVisitor3 visitor, Stream stream);
    void Add10(IElementContainer container);
    void Visit(IMultiVisitor visitor);
}

internal interface IRenderOptions3
{
    DwfOutput GetColor();
    double GetScale();
    void SetScale(double scale);
    string GetName();
    void SetName(string name);
    void Reset();
    void SetBrush(ToleranceValue value);
    void ApplyBrush(ToleranceValue value);
    void SetWatermarkGuard(ZenviNor.WatermarkGuard.IWatermarkGuardService service);
}

internal interface ICadDocument2 : ITextSetting, ITitleHolder, ISummary, ICaptioned3, ITitledItem, ILabelled
{
    void Add(IElementContainer container);
}

/// <summary>
/// GetCount returns a long while the indexer takes an int, so positions past int.MaxValue are
/// counted but cannot be reached through the indexer; enumeration via IEnumerable&lt;IStyleInfo&gt;
/// is the only path to them.
/// </summary>
internal interface IDataSeries : System.Collections.Generic.IEnumerable<IStyleInfo>, System.Collections.IEnumerable
{
    long GetCount();
    IStyleInfo this[int index]
    {
        get;
    }
}

/// <summary>
/// The underlying type is byte, so each value takes one byte and default(LengthUnit4) is None;
/// casting a byte other than 0, 1 or 2 gives an unnamed value without any exception.
/// </summary>
internal enum LengthUnit4 : byte
{
    None = 0,
    Inch = 1,
    Centimeter = 2,
}

/// <summary>
/// Values run consecutively from 0 to 36 with UNKNOWN as the zero default; inserting a member in
/// the middle would renumber every later one and change any stored integers.
/// </summary>
internal enum InputSemantic
{
    UNKNOWN = 0,
    BINORMAL = 1,
    COLOR = 2,
    CONTINUITY = 3,
    CURVE = 4,
    EDGE = 5,
    FACE = 6,
    IMAGE = 7,
    INPUT = 8,
    IN_TANGENT = 9,
    INTERPOLATION = 10,
    INV_BIND_MATRIX = 11,
    JOINT = 12,
    KNOT = 13,
    KNOT_U = 14,
    KNOT_V = 15,
    LINEAR_STEPS = 16,
    MATERIAL = 17,
    MORPH_TARGET = 18,
    MORPH_WEIGHT = 19,
    NORMAL = 20,
    ORIENTATION = 21,
    OUTPUT = 22,
    OUT_TANGENT = 23,
    PARAM = 24,
    POLE = 25,
    POSITION = 26,
    SHELL = 27,
    SURFACE = 28,
    TANGENT = 29,
    TEXBINORMAL = 30,
    TEXCOORD = 31,
    TEXTANGENT = 32,
    UV = 33,
    VERTEX = 34,
    WEIGHT = 35,
    WIRE = 36,
}

internal interface IPropertyContainer
{
    /// <summary>
    /// As in IDataSeries, GetCount is a long while RemoveAt takes an int index, so entries beyond
    /// int.MaxValue can be counted but not removed by position.
    /// </summary>
    long GetCount();
    object GetValue();
    void Clear();
    void RemoveAt(int index);
    void Commit();
    void Refresh();
    void SetProperty(object value, string name);
    void SetProperty(object value, string name, string category);
    void AddProperty(object value, string name);
    void AddProperty(object value, string name, string category);
}

/// <summary>
/// Copies of this struct share one MemoryStream instance, so disposing or repositioning the stream
/// through one copy affects every copy.
/// </summary>
internal struct Payload
{
    public string Name;
    public System.IO.MemoryStream Stream;
}

/// <summary>
/// The abstract members are internal, so only types in the same assembly can override them and
/// therefore derive from this class.
/// </summary>
internal abstract class ScalarNode
{
    internal abstract int GetIndex();
    internal abstract double GetWeight();
    /// <summary>
    /// An override must assign child on every return path, including when it returns false, because
    /// out parameters must be definitely assigned.
    /// </summary>
    internal abstract bool TryGetChild(int index, double weight, out ScalarNode child);
}

internal delegate DwgObjectReader ObjectFactory7(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data);

internal interface IEntity : IIfcCoordinate, IProfileDefinition, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    double GetLength();
}

internal interface IColorProvider
{
    KeyedPropertyBase GetPrimary();
    KeyedPropertyBase GetSecondary();
    KeyedPropertyBase GetAccent();
}

internal interface IDocumentWriter : IFileSink
{
    void BeginDocument();
    void Reset();
    void EndDocument();
    void WriteItems(IList<IResourceLocator> items);
    void WriteHeader(string header);
    void Flush();
    void WriteAttribute(string name, string value);
    void WriteText(string text);
    void WriteElement(string name, IList<IResourceLocator> items);
    void StartGroup();
    void StartElement(string name);
    void EndGroup();
    void WriteNode(IStreamLoader node);
    void WriteNodes(IResourceDescriptor[] nodes);
}

internal interface ITextFormat : IDocumentNode2, ILayerMapper
{
    string GetFontFamily();
    IIfcEntityList GetFontSize();
    IIfcEntityList GetLineSpacing();
    string GetAlignment();
    string GetColorName();
    string GetStyleName();
}

internal struct ParagraphInfo
{
    public string Text;
    public uint Index;
    public VertexData3 Vertex;
}

internal interface IBlockEntity : ITopologicalItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    ZenviNor.FileFormats.Ifc.IfcCollection<IGeometryEntity> GetAttributes();
}

internal interface IPrimitiveVisitor
{
    ItemCollections Visit(IProfileDefinition profile);
}

/// <summary>
/// When several targets are combined into one CompletionCallback, invoking it calls them in order,
/// and an exception from one stops the later ones from running.
/// </summary>
internal delegate void CompletionCallback(IAsyncOperation operation, bool cancelled, Exception error);

internal interface ICountable2
{
    int GetCount();
    int IndexOf(string name);
}

/// <summary>
/// Unlike the structs in this file, this is a reference type, so passing a Measurement3 shares one
/// instance and changes to Count or Value are seen by every holder.
/// </summary>
internal sealed class Measurement3
{
    public int Count;
    public double Value;
}

internal struct CharBuffers
{
    internal char[] Keys;
    internal char[] Values;
}

internal interface IEntityList3
{
    void Add(IHistoryEntry entry);
    void Remove(IHistoryEntry entry);
    void Clear();
}

internal interface IFormatReader
{
    bool Read(Stream stream, StyledElement element);
}

/// <summary>
/// The int underlying type is stated explicitly and the four members take values 0 to 3, with UBYTE
/// as the default.
/// </summary>
internal enum ComponentType : int
{
    UBYTE = 0,
    SBYTE = 1,
    UINT16 = 2,
    SINT16 = 3,
}

internal interface IDimension : IOwnedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    IIfcDoubleList GetOrigin();
    double GetMeasure();
}

/// <summary>
/// The enum has no Flags attribute, so it holds one choice at a time: 1 to 5 are named for anchor
/// pairings and 6 to 16 for resampling filters, and OR-ing values, for example 1 | 2, yields 3,
/// which is RightBottomToRightBottom rather than a combination.
/// </summary>
internal enum ImageTransform
{
    None = 0,
    LeftTopToLeftTop = 1,
    RightTopToRightTop = 2,
    RightBottomToRightBottom = 3,
    LeftBottomToLeftBottom = 4,
    CenterToCenter = 5,
    LanczosResample = 6,
    NearestNeighbourResample = 7,
    AdaptiveResample = 8,
    BilinearResample = 9,
    HighQualityResample = 10,
    CatmullRom = 11,
    CubicConvolution = 12,
    CubicBSpline = 13,
    Mitchell = 14,
    SinC = 15,
    Bell = 16,
}

internal struct Vertex2
{
    public ZenviNor.Vector3F Position;
    public float Weight;
}

internal enum PenAlignment
{
    PenAlignmentCenter = 0,
    PenAlignmentInset = 1,
    PenAlignmentLeft = 2,
    PenAlignmentOutset = 3,
    PenAlignmentRight = 4,
}

/// <summary>
/// The byte underlying type keeps each value to one byte; InterpolationModeDefault is 0 and is what
/// a zeroed field holds.
/// </summary>
internal enum InterpolationMode2 : byte
{
    InterpolationModeDefault = 0,
    InterpolationModeLowQuality = 1,
    InterpolationModeHighQuality = 2,
    InterpolationModeBilinear = 3,
    InterpolationModeBicubic = 4,
    InterpolationModeNearestNeighbor = 5,
    InterpolationModeHighQualityBilinear = 6,
    InterpolationModeHighQualityBicubic = 7,
}

/// <summary>
/// NamedAttributesCount is 5, the number of named attributes from Position (0) to Generic (4), so
/// it stays correct only if new attributes are added before it; Invalid is -1, so it is not the
/// default, which is Position.
/// </summary>
internal enum VertexAttribute2
{
    Invalid = -1,
    Position = 0,
    Normal = 1,
    Color = 2,
    TexCoord = 3,
    Generic = 4,
    NamedAttributesCount = 5,
}

internal interface IRenderable3 : IFileReader
{
    IDocumentMetadata GetMetadata();
    int GetWidth();
    int GetHeight();
}

internal interface IDocumentProperties : IDrawingTemplate, IStyleInfo
{
    string GetTitle();
    string GetAuthor();
    string GetSubject();
    string GetKeywords();
    string GetComments();
    string GetCompany();
}

internal interface ITransformProvider
{
    TypedValue GetTransform();
}

internal interface IVectorMath : IConverter3
{
    TypedValue Combine(TypedValue left, TypedValue right);
}

internal interface ISurfaceSource : IShapeDocument
{
    ListenerCollection GetSurface();
    CadDocument GetParameters();
}

internal enum CustomLineCapDataType
{
    CustomLineCapDataTypeDefault = 0,
    CustomLineCapDataTypeAdjustableArrow = 1,
}

/// <summary>
/// There is no member for -1, and Unset is -2, so default(Status) is Zero rather than Unset; a
/// field that is never assigned reads as Zero.
/// </summary>
internal enum Status : int
{
    Unset = -2,
    Zero = 0,
    One = 1,
    Two = 2,
}

/// <summary>
/// Nothing in the contract ties GetWidth or GetHeight to the differences of the Max and Min
/// getters; each implementation supplies them separately.
/// </summary>
internal interface IBounds : IIfcCoordinate, IProfileDefinition, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    double GetMinX();
    double GetMinY();
    double GetMaxX();
    double GetMaxY();
    double GetWidth();
    double GetHeight();
    double GetDepth();
}

internal interface INamedEntry : IStyleInfo
{
    string GetName6();
    IStringList2 GetValue();
    IStreamLoader GetChild();
}

internal interface ILengthed : IOrdering
{
    long GetLength();
}

/// <summary>
/// ComImport with the Guid means the runtime reaches this interface through QueryInterface on a
/// native object instead of through a managed implementation; InterfaceIsIUnknown gives it an
/// IUnknown-based vtable with no IDispatch slots.
/// </summary>
[ComImport]
[ComConversionLoss]
[Guid("00000112-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IOleObjectHost
{
    /// <summary>
    /// Calls are dispatched by vtable slot in declaration order, so reordering, inserting or
    /// removing members here shifts every later slot and makes calls reach the wrong native method.
    /// </summary>
    void SetClientSite([In] [MarshalAs(UnmanagedType.Interface)] IComClientSite clientSite);
    void GetClientSite([MarshalAs(UnmanagedType.Interface)] out IComClientSite clientSite);
    /// <summary>
    /// LPWStr marshals each string as a null-terminated UTF-16 pointer for the duration of the
    /// call.
    /// </summary>
    void SetHostNames([In] [MarshalAs(UnmanagedType.LPWStr)] string containerApp, [In] [MarshalAs(UnmanagedType.LPWStr)] string containerObject);
    void Close([In] uint saveOption);
    void SetMoniker([In] uint whichMoniker, [In] [MarshalAs(UnmanagedType.Interface)] INativeItemContainer moniker);
    void GetMoniker([In] uint assign, [In] uint whichMoniker, [MarshalAs(UnmanagedType.Interface)] out INativeItemContainer moniker);
    /// <summary>
    /// With PreserveSig the native HRESULT is returned as the int result instead of being turned
    /// into an exception; the members without it throw a COMException when the native call reports
    /// failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int InitFromData([In] [MarshalAs(UnmanagedType.Interface)] IComDataObject dataObject, [In] int creation, [In] uint reserved);
    void GetClipboardData([In] uint reserved, [MarshalAs(UnmanagedType.Interface)] out IComDataObject dataObject);
    /// <summary>
    /// LPArray passes each array as a pointer to its first element, and IntPtr hands the window
    /// handle to native code unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Enumerate([In] int verb, [In] [MarshalAs(UnmanagedType.LPArray)] NativeWindowInfo[] message, [In] [MarshalAs(UnmanagedType.Interface)] IComClientSite activeSite, [In] int index, [In] IntPtr parentWindow, [In] [MarshalAs(UnmanagedType.LPArray)] RectInt[] position);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int GetBindingInfo([MarshalAs(UnmanagedType.Interface)] out IComEnumerator enumerator);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Lock();
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Unlock();
    void GetClassId(out Guid classId);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Advise([In] uint form, [In] IntPtr userType);
    void SetData([In] uint drawAspect, [In] [MarshalAs(UnmanagedType.LPArray)] Coordinate3[] size);
    /// <summary>
    /// Because size is marked Out on a caller-supplied array, the caller must allocate it large
    /// enough, and the values written by native code are copied back into it after the call.
    /// </summary>
    void GetData([In] uint drawAspect, [Out] [MarshalAs(UnmanagedType.LPArray)] Coordinate3[] size);
    /// <summary>
    /// The connection number returned through Register is the value that Revoke takes to end that
    /// registration.
    /// </summary>
    void Register([In] [MarshalAs(UnmanagedType.Interface)] IChangeNotifySink sink, out uint connection);
    void Revoke([In] uint connection);
    void EnumAdvise([MarshalAs(UnmanagedType.Interface)] out IStatEnumerator enumerator);
    [MethodImpl(MethodImplOptions.PreserveSig)]
    int Query([In] uint aspect, out uint status);
    void SetColorScheme([In] [MarshalAs(UnmanagedType.LPArray)] PackedRecordHeader[] palette);
}

/// <summary>
/// Being static readonly, these fields can be assigned only in a static initializer or static
/// constructor and cannot be reassigned afterwards.
/// </summary>
internal static class InterfaceIds
{
    public static readonly Guid First;
    public static readonly Guid Second;
    public static readonly Guid Third;
    public static readonly Guid Fourth;
    public static readonly Guid Fifth;
}

/// <summary>
/// SerializableAttribute is not inherited, so each concrete subclass needs its own attribute to be
/// serializable too.
/// </summary>
[Serializable]
internal abstract class ContentBase
{
    public abstract object GetContent();
    public abstract ValueKind8 GetMetadata();
}

internal interface IGeometryContext
{
    Offset2D GetPoints();
    float[] GetValues();
    LineWrapper GetSegment(int index);
    PathBuilder5 GetBuilder(int index);
    FloatRect GetStartTangent();
    FloatRect GetEndTangent();
    PathBuilder5 GetLastPoint();
    Offset2D GetFirstPoint();
    Offset2D GetCurrentPoint();
    void AddPoint(Offset2D point);
    void AddArc(float startAngle, float sweepAngle, bool clockwise);
    bool HasSegment(int index);
    ChartLayout GetPath();
    float GetWeight(int index);
    PathBuilder5 GetPointAt(int segment, int index);
    int GetIndex(int index);
    int GetSegmentCount();
    int Compare(int first, int second);
}

internal interface IUnitEntity : IGeometricItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    IValueSeries GetUnit();
}

/// <summary>
/// Generic over three argument types; a multicast instance calls each target in order with the same
/// three arguments.
/// </summary>
internal delegate void Handler<T0, T1, T2>(T0 first, T1 second, T2 third);

/// <summary>
/// Count is an unsigned 64-bit value, so it can never be negative, and decrementing past zero in
/// unchecked code wraps to ulong.MaxValue.
/// </summary>
internal interface ICountedText
{
    ulong Count
    {
        get;
        set;
    }

    string Text
    {
        get;
        set;
    }
}

/// <summary>
/// Overloads are resolved at compile time from the argument's static type, so an entity held as
/// CadObjectBase reaches Visit(CadObjectBase) even when its runtime type has a more specific
/// overload; callers must cast first to reach the specific one.
/// </summary>
internal interface ICadEntityVisitor
{
    /// <summary>
    /// The Visit2 name keeps these two members apart from the Visit overloads, so a caller must
    /// name Visit2 explicitly to reach them.
    /// </summary>
    void Visit2(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadObjectBase entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.AcadTable.CadTableEntity entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadMText entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef entity);
    void Visit2(ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject entity);
    /// <summary>
    /// This is the only overload with an extra parameter, so a block entity passed with one
    /// argument cannot bind to it.
    /// </summary>
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity entity, bool flag);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSolid entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadViewport entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttrib entity);
    void Visit(ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable entity);
    void Visit(ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadClassEntity entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadThumbnailImage entity);
    void Visit(ZenviNor.FileFormats.Cad.CadTables.CadViewTableObject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadTables.CadUcsTableObject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionary entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadText entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadMLeader entity);
    void Visit(SortEntsTableObject2 entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcidBlockReferenceEntity entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadLeader entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadUnderlay entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadArc entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadCircle entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSpline entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolylineBase entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadLwPolyline entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadPlaneSurface entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSweptSurface entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadRevolvedSurface entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadRegion entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcdsRecord entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Cad3DSolid entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcadProxyEntity entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadHelix entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSpatialFilter entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSpatialIndex entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadMesh entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadMultiLine entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject.CadMLineStyleObject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadOle2Frame entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadRasterImage entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Wipeout.CadWipeoutBase entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph entity);
    void Visit(CadProxyObject entity);
    void Visit(DetailViewStyle entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Dictionary.CadDictionaryWithDefault entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssoc entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadFieldList entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Field.CadField entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadMaterial entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager.CadAcDbPersSubentManager entity);
    void Visit(CadPlaceholderObject entity);
    void Visit(RapidRtRenderSettings entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadScale entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSectionViewStyle entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadSkyLightBackGround entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadVisualStyle entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadXRecord entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcdsData entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadExtrudedSurface entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadLoftedSurface entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadAcshPyramidClass entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadVbaProject entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadTableContent entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.CadGroup entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocVariable entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocNetwork entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextObjectContextData entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMLeaderObjectContextData entity);
    void Visit(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbHatchScaleContextData entity);
}

internal interface IBaseObjectProvider
{
    ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject();
}

internal struct Record3
{
    /// <summary>
    /// Size is stored apart from Data, and nothing here forces the two to agree; a default record
    /// has Data and Name null.
    /// </summary>
    public ChunkStatus Key;
    public string Name;
    public byte[] Data;
    public int Size;
}

/// <summary>
/// Besides the list members it inherits for IDrawingWriter, the interface adds two Add overloads
/// for other parameter types.
/// </summary>
internal interface IItemList4 : System.Collections.Generic.IList<IDrawingWriter>, System.Collections.Generic.ICollection<IDrawingWriter>, System.Collections.Generic.IEnumerable<IDrawingWriter>, System.Collections.IEnumerable
{
    /// <summary>
    /// The new modifier hides the inherited ICollection&lt;IDrawingWriter&gt;.IsReadOnly property
    /// behind a method of the same name, so callers typed as IItemList4 see the method, while
    /// implementers must still supply the inherited property as well.
    /// </summary>
    new bool IsReadOnly();
    /// <summary>
    /// If an argument's static type converts to more than one of IDrawingWriter, IVisitorDispatch
    /// or IAttachable, a call to Add is ambiguous and does not compile unless one of those types
    /// derives from another.
    /// </summary>
    void Add(IVisitorDispatch dispatch);
    IDrawingWriter GetItem();
    void Add(IAttachable attachable);
}
