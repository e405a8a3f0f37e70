/*
 * Declares shared contracts and plain data types used across the format readers and renderers: COM
 * change callbacks, binary and XML loading interfaces, geometry accessors, option and settings
 * interfaces, interop structs, delegates, and enums for caps, font styles, colour models, units
 * and versions. None of the types here carries behaviour of its own; the interfaces, abstract
 * classes and delegates are implemented or invoked by code elsewhere. What matters most for a
 * maintainer is fixed shape: enum numbers, flag bits, struct field order and COM method order are
 * relied on by stored data or by native callers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.ImageOptions;

/// <summary>
/// Because the interface is imported with InterfaceIsIUnknown, its methods map in declared order
/// onto vtable slots that follow the three IUnknown methods. Reordering, inserting or removing a
/// method shifts every later slot. The Guid must match the identifier the native side asks for, or
/// the cast to this interface fails.
/// </summary>
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("0000010F-0000-0000-C000-000000000046")]
internal interface IChangeNotifySink
{
    /// <summary>
    /// Both arrays are marked In only, so anything the callee writes into them is not copied back
    /// to the native caller.
    /// </summary>
    void NotifyDataChanged([In][MarshalAs(UnmanagedType.LPArray)] SerialRecord2[] formats, [In][MarshalAs(UnmanagedType.LPArray)] StorageMedium[] media);

    /// <summary>
    /// The parameter types fix the width of each argument passed across the COM boundary, so they
    /// must match the native declaration exactly.
    /// </summary>
    void NotifyViewChanged([In] uint aspect, [In] int index);

    void NotifyRenamed([In][MarshalAs(UnmanagedType.Interface)] INativeItemContainer container);

    void NotifySaved();

    void NotifyClosed();
}

/// <summary>
/// The resolver is a parameter of each call rather than state of the codec, so one codec instance
/// can be used with whichever resolver the caller holds at that moment.
/// </summary>
internal interface IBinaryCodec<T> : Binding
{
    void WriteValue222222222222222222222(BinaryWriter writer, T value, TypeHandlerResolver resolver);

    T ReadValue(BinaryReader reader, TypeHandlerResolver resolver);
}

/// <summary>
/// This has the same shape as System.Converter, but delegate types with matching signatures are
/// still distinct types, so one cannot be assigned to the other without wrapping.
/// </summary>
internal delegate TOutput ValueConverter5<TInput, TOutput>(TInput input);

/// <summary>
/// Plain caps use 0 to 3 and anchor caps use 16 to 20, so masking with AnchorMask separates the two
/// groups. For example, RoundAnchor 18 &amp; 240 = 16 is non-zero, while Round 2 &amp; 240 = 0.
/// </summary>
public enum LineCap3
{
    Flat = 0,
    Square = 1,
    Round = 2,
    Triangle = 3,
    NoAnchor = 16,
    SquareAnchor = 17,
    RoundAnchor = 18,
    DiamondAnchor = 19,
    ArrowAnchor = 20,
    /// <summary>
    /// Custom 255 &amp; 240 = 240 is non-zero, so the anchor mask alone puts Custom in the anchor
    /// group.
    /// </summary>
    Custom = 255,
    AnchorMask = 240
}

internal interface ILabeled5
{
    string GetLabel();

    void SetLabel(string label);
}

internal interface IStateApplier
{
    void ApplyState(object sender, PayloadEventArgs2 args);
}

internal interface IXmlLoader2
{
    void Initialize();

    void Reset();

    void ReadSection(XmlTextReader reader);

    void ParseElement(XmlTextReader reader);

    void LoadFrom(string source);
}

/// <summary>
/// The abstract member is internal, so only derived classes in the same assembly can override it.
/// </summary>
internal abstract class EntryReaderBase
{
    internal abstract RecordBase7 ReadEntry(BinaryReader reader);
}

/// <summary>
/// This flags enum has no zero member and gives Regular its own bit, so Regular | Bold = 3 is a
/// different value from Bold = 2, and a value of 0 has no name. Bold and Italic here are 2 and 4,
/// but in FontStyle3 they are 1 and 2, so converting between the two needs a name-by-name mapping
/// rather than a cast.
/// </summary>
[Flags]
internal enum FontStyle2
{
    Regular = 1,
    Bold = 2,
    Italic = 4
}

internal interface IStyleInfo
{
    short GetCode();

    string GetName();

    void SetName(string name);

    IStreamLoader GetOwner();

    IStyleInfo Clone();
}

internal interface IPlanarSpan : IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
    double GetStartX();

    double GetStartY();

    double GetEndX();

    double GetEndY();

    double GetRadius();
}

/// <summary>
/// Nothing in the struct ties PayloadLength to Payload.Length, so code that reads the chunk has to
/// decide which one bounds the data.
/// </summary>
internal struct ChunkInfo
{
    public byte[] Payload;

    public int PayloadLength;

    public ChunkStatus Kind;

    public string Label;

    public PhotometricType Source;
}

internal interface IStyledItem : IStyleInfo
{
    string GetAlias();

    IStringList GetBounds();
}

/// <summary>
/// Cmyk is 1 here but 4 in ColorType3, and Lab is 3 here but 7 in ColorMode7. A numeric cast
/// between these colour enums therefore changes the meaning, and values must be mapped by name.
/// </summary>
internal enum Node6
{
    Cmyk = 1,
    Rgb = 2,
    Lab = 3
}

internal interface IDescribed3
{
    string GetDescription();
}

/// <summary>
/// Values 3 through 6 have no name, so casting a stored ushort into this enum can produce a value
/// that matches no member.
/// </summary>
[StringValue]
internal enum ColorMode7 : ushort
{
    RGB = 0,
    HSB = 1,
    CMYK = 2,
    Lab = 7,
    GrayScale = 8
}

/// <summary>
/// Because position is passed by ref, the caller sees whatever position the implementation leaves
/// behind after a match attempt.
/// </summary>
internal interface IMatcher
{
    bool TryMatch(GlyphRun run, ref int position);
}

/// <summary>
/// The two overloads accept either a parsed instruction node or raw instruction text. Because value
/// is an out parameter, every implementation must assign it on each return path, including when it
/// returns false.
/// </summary>
internal interface IInstructionParser
{
    bool TryParseInstruction(XmlProcessingInstruction instruction, string name, out string value);

    bool TryParseInstruction(string text, string name, out string value);

    bool IsMatch(XmlProcessingInstruction instruction, string name);
}

internal interface IDocumentStore
{
    BlockContext Load(string path, IndexHolder4 options);

    BlockContext Load(Stream stream, IndexHolder4 options);

    void Save(RasterCodec2 codec, string path, RenderParams parameters);

    void Save(RasterCodec2 codec, Stream stream, RenderParams parameters);
}

internal interface ILinkedItems : IIfcEntity, IDrawingEntity
{
    string GetName();

    IfcCollection<IIfcCollectionOwner> GetMembers();
}

internal interface IIdentified : IStringMatcher
{
    string GetIdentifier();
}

/// <summary>
/// There is no member for 0, so default(HeaderKind) and an uninitialised field hold an unnamed
/// value.
/// </summary>
internal enum HeaderKind : ushort
{
    MemoryMetafile = 1,
    DiskMetafile = 2
}

internal interface IValueBag
{
    long[] GetCounts();

    long[] GetOffsets();

    int[] GetIndices();

    long[] GetTimestamps();

    object GetRawValue();

    object GetTag();

    object GetExtra();

    long[] GetSequence();

    object GetValue();

    void SetScaled(decimal value);

    void SetCount(long count);

    void SetCount(long count, bool notify);

    void SetScaled(decimal value, bool notify);

    decimal GetScaled();

    long GetCount();
}

internal interface IOwnedLink : IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    IProfileDefinition GetPrimary();

    IIfcLinkedEntity GetSecondary();
}

internal interface ISelectionSet : IIfcEntity, IDrawingEntity
{
    IfcCollection<IfcSelect> GetSelections();
}

/// <summary>
/// With sequential layout and Pack = 4, Size sits at offset 0 and the four ushorts at offsets 4, 6,
/// 8 and 10. Handle then lands at offset 12, which makes the struct 16 bytes in a 32-bit process
/// and 20 bytes in a 64-bit one. Reordering fields changes these offsets for native code.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
[ComConversionLoss]
internal struct MetafileHeader
{
    public uint Size;

    public ushort Width;

    public ushort Height;

    public ushort Depth;

    public ushort Stride;

    [ComConversionLoss]
    public nint Handle;
}

internal interface ITypeLookup
{
    IIfcType LookupType(string name);
}

internal interface IDrawableSource
{
    ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[][] GetDrawables();
}

internal interface IParentLink : IProfileDefinition, IIfcEntity, IDrawingEntity
{
    IProfileDefinition GetBase();

    IOperatorSource GetSummary();
}

internal interface IRangeSpan : ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    double GetMinimum();

    double GetMaximum();

    IIfcSelect GetChoice();
}

/// <summary>
/// NonZero is 0, so a default or uninitialised value selects the non-zero winding rule rather than
/// even-odd.
/// </summary>
internal enum FillRule
{
    NonZero = 0,
    EvenOdd = 1
}

internal interface IFieldFilter : IMemberFilter<System.Reflection.FieldInfo>
{
    void Filter(Func<System.Reflection.FieldInfo, bool> predicate);

    void AddFilter(Func<System.Reflection.FieldInfo, bool> predicate, Action<object, object> action);
}

/// <summary>
/// The class constraint limits T to reference types, so value types cannot be pooled through this
/// binding.
/// </summary>
internal interface IBindable<T> : IStage<T> where T : class
{
    BoundedPool<T> GetBinding();

    void SetBinding(BoundedPool<T> pool);
}

internal interface IRenderable2
{
    ZenviNor.RectangleF GetBounds();

    void Render(ZenviNor.Color[] colors, ZenviNor.RectangleF source, ZenviNor.RectangleF destination);
}

/// <summary>
/// Only v1_0 and Unknown have explicit numbers; the members in between count up from 2, giving
/// ANSI_Y14_26M_1981 = 2, v2_0 = 3 and so on to v5_3 = 11. Inserting a member in the middle
/// renumbers every member after it and breaks any stored numeric value.
/// </summary>
internal enum VersionKind
{
    v1_0 = 1,
    ANSI_Y14_26M_1981,
    v2_0,
    v3_0,
    ASME_ANSI_Y14_26M_1987,
    v4_0,
    ASME_Y14_26M_1989,
    v5_0,
    v5_1,
    USPRO_IPO100_IGES_5_2,
    v5_3,
    /// <summary>
    /// Unknown is placed far above the counted range, so adding new versions after v5_3 does not
    /// collide with it.
    /// </summary>
    Unknown = 1000000
}

internal enum CadEnumType
{
    ModeA = 0,
    ModeB = 1,
    ModeC = 2
}

internal interface IToggle
{
    bool GetEnabled();

    void SetEnabled(bool enabled);
}

internal interface ITitled5
{
    string GetTitle();

    void SetTitle(string title);
}

internal interface IOffsetSpan : IIfcEntityWithRepresentation, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    double GetDX();

    double GetDY();
}

internal interface IPositionedLink : IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    double GetOriginX();

    double GetOriginY();

    ICurve GetEntity();
}

internal interface IEntityFinder2
{
    IStreamLoader FindEntity(string name, string type);
}

internal interface INoteHolder
{
    string GetNote();

    void SetNote(string note);
}

internal interface IConstrainable : IKeyed, INamedValue, IStringAccessor
{
    bool IsConstrained();

    void SetConstraint(IEntityStreamVisitor visitor);

    void SetConstraint(ITypeMatcher matcher);
}

/// <summary>
/// With a single member equal to 0, the default value of this enum is always Fifo.
/// </summary>
internal enum QueueOrder
{
    Fifo = 0
}

internal interface IRenderContext
{
    SyncQueue<IBinaryRecord> GetEntries();

    ActionHandler2 GetActionHandler();

    ShapeEditor GetFooter();

    PageImageWriter GetMatrix();

    CadEntityDrawer GetTable();

    AudioFrameProcessor GetPalette();

    ItemStateTracker GetPen();

    GlyphPainter GetGlyphPainter();

    AffineWrapper GetFont();

    Offset2D GetPath();

    void Scale(float scaleX, float scaleY, bool append);

    void Reset();
}

internal interface ISummary
{
    string GetSummary();

    void SetSummary(string summary);
}

internal interface IHintHolder
{
    string GetHint();

    void SetHint(string hint);
}

internal struct EntryBlock2
{
    public int Count;

    public LayerState[] Entries;
}

internal interface IToolCursor
{
    IPathResolver GetCurrentTool();

    void SetCurrentTool(IPathResolver tool);

    Cad2DPoint GetPosition();

    void SetPosition(Cad2DPoint position);

    ShapeGroup GetSegment(TextSetter setter);

    /// <summary>
    /// Because the scanner is passed by ref, any change the callee makes to it is visible to the
    /// caller after the call.
    /// </summary>
    string GetLabel(ref TextScanner scanner);

    double[] GetValues(ref TextScanner scanner, int count);
}

internal interface ISourceSink : INamedText, ISummary, ITitledItem
{
    bool IsAvailable();

    void SetSource(IVisitor5 visitor);

    void SetSource(IEntityVisitor2 visitor);
}

internal interface ITagHolder
{
    string GetTag();

    void SetTag(string tag);
}

/// <summary>
/// SerializableAttribute is not inherited, so each concrete subclass needs its own attribute to be
/// serialisable.
/// </summary>
[Serializable]
internal abstract class ShapeBase4
{
    public abstract ZenviNor.RectangleF GetBounds();

    public abstract ZenviNor.RectangleF GetBounds(AffineMatrix7 matrix);

    public abstract ZenviNor.RectangleF GetBounds(AffineMatrix7 matrix, StrokeStyle3 stroke);

    public abstract void Paint(AffineMatrix7 matrix);
}

internal interface ISectionWriter
{
    bool TryWriteSection(int section, Stream stream);
}

internal interface IItemSet : ICounterState
{
    IIdentityProperties GetItemAt(int index);

    IIdentityProperties GetItemBefore(int index);

    IDocumentSource GetStatistics();

    string GetRangeLabel(int start, int end);

    string GetRangeLabel(IIdentityProperties start, IIdentityProperties end);
}

internal interface IFactory2
{
    TextPayload CreateContext(object owner, TextEventArgs args);
}

/// <summary>
/// Monochrome2 is 0, so an uninitialised field of this type reads as Monochrome2.
/// </summary>
internal enum PhotometricInterpretation3
{
    Monochrome2 = 0,
    Rgb = 1,
    YbrFull = 2
}

internal interface IAnimationChannel<T>
{
    ZenviNor.FileFormats.GLB.AnimationInterpolationMode GetInterpolation();

    IEnumerable<KeyFrame<T>> GetLinearKeys();

    IEnumerable<KeyFrame<Triple3<T>>> GetCubicKeys();

    ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T> CreateCurveSampler(bool isClosed);
}

internal interface IStreamValidator
{
    bool TryValidate(Stream stream);
}

internal interface IWeighted : IMeasurable
{
    double GetWeight();
}

internal interface IConversionOptions
{
    EntityFlags3 GetSource();

    void SetSource(EntityFlags3 source);

    IndentState GetTarget();

    void SetTarget(IndentState target);

    RasterizationQualityValue GetQuality();

    void SetQuality(RasterizationQualityValue quality);

    bool GetSmoothing();

    void SetSmoothing(bool smoothing);

    bool GetBlending();

    void SetBlending(bool blending);
}

/// <summary>
/// The version parts are uint, so they cannot be negative. A new instance holds 0 for every part
/// and null for Name until the fields are set.
/// </summary>
internal sealed class VersionInfo2
{
    public string Name;

    public uint Major;

    public uint Minor;

    public uint Patch;
}

internal enum ColorType3
{
    Grayscale = 0,
    Bgr = 1,
    Rgb = 2,
    YCbCr = 3,
    Cmyk = 4,
    Ycck = 5,
    CieLab = 6
}

internal interface IValueSeries : IPointLike, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    IfcCollection<double> GetValues();
}

internal interface IApplicable
{
    void ApplyTo(IFileReader reader);
}

/// <summary>
/// Slots are numbered one-based with two digits, Slot01 through Slot50, as separate get and set
/// pairs with no indexed access. Code that visits every slot must therefore call each pair by name.
/// </summary>
internal interface ISlotHolder
{
    EdgeValue GetSlot01();

    void SetSlot01(EdgeValue value);

    EdgeValue GetSlot02();

    void SetSlot02(EdgeValue value);

    EdgeValue GetSlot03();

    void SetSlot03(EdgeValue value);

    EdgeValue GetSlot04();

    void SetSlot04(EdgeValue value);

    EdgeValue GetSlot05();

    void SetSlot05(EdgeValue value);

    EdgeValue GetSlot06();

    void SetSlot06(EdgeValue value);

    EdgeValue GetSlot07();

    void SetSlot07(EdgeValue value);

    EdgeValue GetSlot08();

    void SetSlot08(EdgeValue value);

    EdgeValue GetSlot09();

    void SetSlot09(EdgeValue value);

    EdgeValue GetSlot10();

    void SetSlot10(EdgeValue value);

    EdgeValue GetSlot11();

    void SetSlot11(EdgeValue value);

    EdgeValue GetSlot12();

    void SetSlot12(EdgeValue value);

    EdgeValue GetSlot13();

    void SetSlot13(EdgeValue value);

    EdgeValue GetSlot14();

    void SetSlot14(EdgeValue value);

    EdgeValue GetSlot15();

    void SetSlot15(EdgeValue value);

    EdgeValue GetSlot16();

    void SetSlot16(EdgeValue value);

    EdgeValue GetSlot17();

    void SetSlot17(EdgeValue value);

    EdgeValue GetSlot18();

    void SetSlot18(EdgeValue value);

    EdgeValue GetSlot19();

    void SetSlot19(EdgeValue value);

    EdgeValue GetSlot20();

    void SetSlot20(EdgeValue value);

    EdgeValue GetSlot21();

    void SetSlot21(EdgeValue value);

    EdgeValue GetSlot22();

    void SetSlot22(EdgeValue value);

    EdgeValue GetSlot23();

    void SetSlot23(EdgeValue value);

    EdgeValue GetSlot24();

    void SetSlot24(EdgeValue value);

    EdgeValue GetSlot25();

    void SetSlot25(EdgeValue value);

    EdgeValue GetSlot26();

    void SetSlot26(EdgeValue value);

    EdgeValue GetSlot27();

    void SetSlot27(EdgeValue value);

    EdgeValue GetSlot28();

    void SetSlot28(EdgeValue value);

    EdgeValue GetSlot29();

    void SetSlot29(EdgeValue value);

    EdgeValue GetSlot30();

    void SetSlot30(EdgeValue value);

    EdgeValue GetSlot31();

    void SetSlot31(EdgeValue value);

    EdgeValue GetSlot32();

    void SetSlot32(EdgeValue value);

    EdgeValue GetSlot33();

    void SetSlot33(EdgeValue value);

    EdgeValue GetSlot34();

    void SetSlot34(EdgeValue value);

    EdgeValue GetSlot35();

    void SetSlot35(EdgeValue value);

    EdgeValue GetSlot36();

    void SetSlot36(EdgeValue value);

    EdgeValue GetSlot37();

    void SetSlot37(EdgeValue value);

    EdgeValue GetSlot38();

    void SetSlot38(EdgeValue value);

    EdgeValue GetSlot39();

    void SetSlot39(EdgeValue value);

    EdgeValue GetSlot40();

    void SetSlot40(EdgeValue value);

    EdgeValue GetSlot41();

    void SetSlot41(EdgeValue value);

    EdgeValue GetSlot42();

    void SetSlot42(EdgeValue value);

    EdgeValue GetSlot43();

    void SetSlot43(EdgeValue value);

    EdgeValue GetSlot44();

    void SetSlot44(EdgeValue value);

    EdgeValue GetSlot45();

    void SetSlot45(EdgeValue value);

    EdgeValue GetSlot46();

    void SetSlot46(EdgeValue value);

    EdgeValue GetSlot47();

    void SetSlot47(EdgeValue value);

    EdgeValue GetSlot48();

    void SetSlot48(EdgeValue value);

    EdgeValue GetSlot49();

    void SetSlot49(EdgeValue value);

    EdgeValue GetSlot50();

    void SetSlot50(EdgeValue value);
}

/// <summary>
/// Unlike FontStyle2, Regular here is 0, meaning no bits set. For example, Bold | Underline = 5,
/// and Regular | Bold equals Bold = 1.
/// </summary>
[Flags]
internal enum FontStyle3
{
    Regular = 0,
    Bold = 1,
    Italic = 2,
    Underline = 4,
    Strikeout = 8
}

/// <summary>
/// Sequential layout with Pack = 4 places the four ints at offsets 0, 4, 8 and 12, for 16 bytes in
/// total. The struct stores four edges and no size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct RectInt
{
    public int Left;

    public int Top;

    public int Right;

    public int Bottom;
}

internal interface IConverter3
{
    TypedValue Convert(TypedValue value);
}

internal interface IKeyHolder2
{
    string GetKey();

    void SetKey(string key);
}

/// <summary>
/// Values run 1 to 11 with no member for 0, so default(LengthUnit2) is unnamed and is not the same
/// as Unknown = 1000000.
/// </summary>
internal enum LengthUnit2
{
    Inches = 1,
    Millimeters = 2,
    SpecifiedName = 3,
    Foot = 4,
    Miles = 5,
    Meters = 6,
    Kilometers = 7,
    Mils = 8,
    Microns = 9,
    Centimeters = 10,
    Microinches = 11,
    Unknown = 1000000
}

internal delegate T Producer<T>();

internal delegate TResult Transformer4<T1, T2, T3, T4, TResult>(T1 first, T2 second, T3 third, T4 fourth);

/// <summary>
/// The members are numbered 0 to 5, so the default value is Level0.
/// </summary>
internal enum PatternData : ushort
{
    Level0 = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
    Level5 = 5
}

internal enum AlignmentKind4
{
    Near = 0,
    Center = 1,
    Far = 2
}

internal delegate void Callback4<T1, T2, T3, T4>(T1 first, T2 second, T3 third, T4 fourth);

internal interface IStrategyLocator
{
    ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter.IStlInterpreterStrategy FindStrategy(string name);
}

[StringValue]
internal interface ISettings
{
    int GetCount();

    void SetCount(int count);

    double GetTolerance();

    void SetTolerance(double tolerance);

    double GetOffset();

    void SetOffset(double offset);

    double GetScale();

    void SetScale(double scale);

    double GetSpacing();

    void SetSpacing(double spacing);

    double GetThreshold();

    void SetThreshold(double threshold);

    bool GetIsEnabled();

    void SetIsEnabled(bool enabled);

    int GetIndex();

    void SetIndex(int index);

    int GetPriority();

    void SetPriority(int priority);

    int GetDepth();

    void SetDepth(int depth);

    int GetRank();

    void SetRank(int rank);

    double GetWeight();

    void SetWeight(double weight);

    double[] GetSamples();

    void SetSamples(double[] samples);

    double[] GetCoefficients();

    void SetCoefficients(double[] coefficients);

    double[] GetValues();

    void SetValues(double[] values);

    double GetBias();

    void SetBias(double bias);

    ColorProfile2 GetStyle();

    void SetStyle(ColorProfile2 style);

    bool GetIsVisible();

    void SetIsVisible(bool visible);

    bool GetIsLocked();

    void SetIsLocked(bool locked);

    int GetLayer();

    void SetLayer(int layer);

    bool GetIsHidden();

    void SetIsHidden(bool hidden);

    void CopyFrom(ISettings other);

    bool IsSameAs(ISettings other);
}

/// <summary>
/// Flat, Round and Triangle use the same numbers as in LineCap3, but 1, which is Square there, has
/// no name here. Casting a LineCap3 Square to this enum therefore yields an unnamed value.
/// </summary>
public enum ArcStyle
{
    Flat = 0,
    Round = 2,
    Triangle = 3
}

internal interface IChildCollection : ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    IfcCollection<ISourced> GetChildren();
}

/// <summary>
/// Each member is one distinct bit, so flags combine by OR; for example, NoWrap | NoClip = 4096 +
/// 16384 = 20480. Bits 8, 16 and 64 through 512 are unused, and there is no zero member.
/// </summary>
[Flags]
internal enum AlignmentFlags
{
    DirectionRightToLeft = 1,
    DirectionVertical = 2,
    FitBlackBox = 4,
    DisplayFormatControl = 32,
    NoFontFallback = 1024,
    MeasureTrailingSpaces = 2048,
    NoWrap = 4096,
    LineLimit = 8192,
    NoClip = 16384,
    ExactAlignment = 32768
}

internal delegate void Visitor(ContentBase content);

/// <summary>
/// The method returns only a bool, so entries come back through the list that the caller passes in.
/// </summary>
internal interface IDirectoryReader
{
    bool ReadEntries(TiffStreamReader reader, long offset, List<ZenviNor.FileFormats.Tiff.TiffDataType> entries);
}

/// <summary>
/// Neither array carries a length field, and nothing in the struct requires Mask to match Data in
/// size.
/// </summary>
internal struct ImageBuffer3
{
    internal byte[] Data;

    internal byte[] Mask;
}

/// <summary>
/// GetItems hands out a ReadOnlyCollection, which has no Add method, so items can be added only
/// through AddItem.
/// </summary>
internal interface IPluginHost
{
    bool IsOpen();

    Stream GetStream();

    void SetStream(Stream stream);

    ReadOnlyCollection<IVisitorTarget> GetItems();

    void SetHandler(EntryStream handler);

    void AddItem(IVisitorTarget item);

    void SetHandler(IStreamSource2 handler);

    IVisitorTarget GetActive();
}

/// <summary>
/// Each member's number equals its suffix, from 0 to 11.
/// </summary>
internal enum IconData
{
    Entry0 = 0,
    Entry1 = 1,
    Entry2 = 2,
    Entry3 = 3,
    Entry4 = 4,
    Entry5 = 5,
    Entry6 = 6,
    Entry7 = 7,
    Entry8 = 8,
    Entry9 = 9,
    Entry10 = 10,
    Entry11 = 11
}

internal abstract class RenderBase
{
    public abstract void Render(RasterCanvas canvas, ZenviNor.Rectangle bounds, int[] pixels);
}

internal interface IIndexedLayout
{
    int GetIndex();

    void SetIndex(int index);

    PageSetupState GetLayout();

    void SetLayout(PageSetupState layout);
}

internal interface IMaskOptions
{
    EntityFlags3 GetSource();

    void SetSource(EntityFlags3 source);

    Matrix4 GetTarget();

    void SetTarget(Matrix4 target);

    RasterizationQualityValue GetQuality();

    void SetQuality(RasterizationQualityValue quality);

    bool GetSmoothing();

    void SetSmoothing(bool smoothing);

    bool GetBlending();

    void SetBlending(bool blending);
}

internal interface IBitState
{
    bool IsClosed();

    bool IsVisible();

    int GetWidth();

    int CurrentIndex();

    bool IsFilled();

    int[] Counts();

    void Advance();

    void Reset();

    void SetRange(int start, int end);

    void RemoveAt(int index);
}

/// <summary>
/// These static arrays have no initialiser here, so they are null until assigned and must be set
/// before first use.
/// </summary>
internal static class ByteTables
{
    public static byte[] PrimaryTable;

    public static byte[] SecondaryTable;
}

internal interface ISourced : IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    ICurve GetSource();
}

internal interface ISerializationHelper
{
    void WriteValue<T>(Stream stream, T value);

    T ReadValue<T>(Stream stream);

    ISurrogateSelector GetSurrogateSelector();

    void SetSurrogateSelector(ISurrogateSelector selector);
}

internal interface ILinkTarget
{
    IDrawingNode GetLinkTarget();
}

/// <summary>
/// NoJump is 0, so an unset value means no jump. The page targets count up from 1 to PageNum = 7.
/// </summary>
internal enum CursorMode
{
    NoJump = 0,
    NextPage = 1,
    PreviousPage = 2,
    FirstPage = 3,
    LastPage = 4,
    LastSlideViewed = 5,
    EndShow = 6,
    PageNum = 7
}

/// <summary>
/// Process is 1 and Spot is 2, with no member for 0, so default(Option) has no name.
/// </summary>
internal enum Option
{
    Process = 1,
    Spot = 2
}

internal interface IFormatProvider2
{
    List<FileFormat> GetFormats();
}
