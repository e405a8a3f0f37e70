/*
 * Declares internal types that carry no executable logic: enums, interfaces, delegate types, plain
 * data structs and one small class. The interfaces only fix signatures, so behaviour, shared state
 * and any order of calls belong to whatever types implement them. Enum values come in two kinds.
 * Some are numbered by declaration order, so moving a line changes what a stored number means.
 * Others have explicit numbers, several of which pack the four letters of a name into an integer.
 * Several delegates and interfaces share identical signatures yet remain distinct types that do
 * not convert into one another. Warning 0067 is switched off from here to the matching restore at
 * the end.
 */
#pragma warning disable 0067

using System;

/// <summary>
/// No member has an explicit value, so each takes its position counting from 0: Justification is 0,
/// TabStops is 30 and ComposerEngine is 35. Inserting, removing or reordering a member shifts the
/// number of every member after it, which changes the meaning of any value already stored or
/// compared as an integer. Appending after ComposerEngine leaves existing numbers untouched.
/// </summary>
[Label]
internal enum ParagraphProperty
{
    Justification,
    FirstLineIndent,
    StartIndent,
    EndIndent,
    SpaceBefore,
    SpaceAfter,
    DropCaps,
    AutoLeading,
    LeadingType,
    AutoHyphenate,
    HyphenatedWordSize,
    PreHyphen,
    PostHyphen,
    ConsecutiveHyphens,
    Zone,
    HyphenateCapitalized,
    HyphenationPreference,
    WordSpacing,
    LetterSpacing,
    GlyphSpacing,
    SingleWordJustification,
    Hanging,
    AutoTCY,
    KeepTogether,
    BurasagariType,
    KinsokuOrder,
    Kinsoku,
    KurikaeshiMojiShori,
    MojiKumiTable,
    EveryLineComposer,
    TabStops,
    DefaultTabWidth,
    DefaultStyle,
    ParagraphDirection,
    JustificationMethod,
    ComposerEngine,
}

/// <summary>
/// Every value is explicit and the lines are out of numeric order (Ccitt3 = 3 comes after Lzw = 5),
/// so line order has no effect and only the numbers matter. No member equals 0, so
/// default(ImageCompression) or an unset field holds 0, which matches no name. Enum.IsDefined
/// reports false for it, and ToString gives "0". Casting any other int, such as 7, also succeeds
/// without error.
/// </summary>
internal enum ImageCompression
{
    None = 1,
    Rle = 2,
    Lzw = 5,
    Ccitt3 = 3,
    Ccitt4 = 4,
    Jpeg = 6,
    /// <summary>
    /// 32773 fits the int underlying type, but an unchecked cast to short wraps it to 32773 − 65536
    /// = −32763, and a cast to byte keeps only the low byte. Any narrower storage field must
    /// therefore be at least ushort to round-trip this member.
    /// </summary>
    PackBits = 32773,
}

/// <summary>
/// The interface fixes no sequence among Measure, Arrange, Render, Compose and Reset. Any required
/// call order comes from implementers and their callers, not from this declaration.
/// </summary>
internal interface ILayoutBuilder
{
    PsdLayerGroup GetLayout();
    PsdLayer Measure(PsdImage2 image);
    void Arrange(PsdImage2 image);
    void Render(PsdImage2 image);
    void SetBounds(IPathProvider path);
    void SetClip(IPathProvider path);
    PsdLayerGroup Compose(PsdImage2 image);
    void Reset();
}

[Label]
internal interface IPixelTransform
{
    /// <summary>
    /// The source is an int array and the destination a byte array, each with its own offset. The
    /// signature takes both a count and a length and leaves their relation, and any bounds
    /// checking, to the implementer.
    /// </summary>
    void TransformPixels(int index, int[] source, int sourceOffset, int count, byte[] destination, int destinationOffset, int length);
}

/// <summary>
/// All three parameters are passed by ref. The callback can therefore mutate or wholly replace the
/// caller's context, raw data and options, and the caller sees those changes after the call
/// returns. The structs are also not copied on the way in.
/// </summary>
internal delegate void RawDecodeCallback(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options);

/// <summary>
/// Every write method takes the IReportBuilder to write into as its first argument, so one writer
/// instance can serve several builders. The WithOptions and WithResources variants add an
/// AffineMatrix3, and the latter also adds a Drawable.
/// </summary>
internal interface IDrawingWriter
{
    void WriteOperator(IReportBuilder builder, uint code);
    void WriteOperatorWithOptions(IReportBuilder builder, uint code, AffineMatrix3 matrix);
    void WriteObject(IReportBuilder builder, ValueObjectBase value);
    void WriteObjectWithOptions(IReportBuilder builder, ValueObjectBase value, AffineMatrix3 matrix);
    void WriteObjectWithResources(IReportBuilder builder, ValueObjectBase value, Drawable resources, AffineMatrix3 matrix);
    void WriteObjectWithResourcesAsync(IReportBuilder builder, ValueObjectBase value, Drawable resources, AffineMatrix3 matrix);
}

/// <summary>
/// None is 0, so default(ResourceType) and any unset field read as None rather than as one of the
/// four resource kinds.
/// </summary>
internal enum ResourceType
{
    None = 0,
    Font = 1,
    Pattern = 2,
    ExtGState = 3,
    XObject = 4,
}

internal interface IPositionSource
{
    long GetPosition();
    void SetPosition(IEventSource source);
}

internal interface IGlyphLookup2
{
    ushort GetGlyphIndex(IScopedConfig config);
    ushort GetGlyphIndexFromChar(IConfigNode node);
    ulong GetLength();
}

internal interface ISegmentSource
{
    RasterExportOptions GetSegment();
    ClipRegionData Transform(ClipRegionData region);
}

/// <summary>
/// Both methods return void and take the same buffer, offset, count and stride. Any result reaches
/// the caller only through that array or through the implementer's own state.
/// </summary>
internal interface IBlockCoder
{
    void EncodeBlock(byte[] buffer, int offset, int count, int stride);
    void DecodeBlock(byte[] buffer, int offset, int count, int stride);
}

internal interface IIntFilter
{
    int[] Filter(int[] values, int offset, int count, int stride);
}

internal interface IFlushable
{
    void Flush();
}

internal interface IFontNameProvider : IConfigNode, IFontSource
{
    string GetFamilyName();
    string GetStyleName();
    string GetFullName();
    string GetPostScriptName();
    string GetCopyright();
    string GetTrademark();
}

internal interface IFontDescriptor
{
    string GetName();
    System.Collections.Generic.IList<FontFaceEntry> GetFeatures();
    Aspose.Css.Model.Type.FontStyle GetStyle();
    CountHolder GetMetrics();
}

internal interface ISizedObject
{
    int Size { get; set; }
}

/// <summary>
/// PairAction further down has the same shape, but the two are separate delegate types. A
/// PairCallback instance cannot be assigned to a PairAction variable without wrapping it, for
/// example with new PairAction&lt;A, B&gt;(cb.Invoke).
/// </summary>
internal delegate void PairCallback<T1, T2>(T1 first, T2 second);

internal interface ITimedSource : IItemLookup
{
    long GetDuration();
}

[Label]
internal interface IPageContainer
{
    DumpFormat GetContent();
    void Clear();
    CadEntityValue GetHeader();
    CadEntityValue GetFooter();
    void SetSection(CodePage2 section);
}

/// <summary>
/// The single member is 0, so it is also the default value of any FillOrder field or variable.
/// </summary>
internal enum FillOrder
{
    Fifo = 0,
}

internal interface INodeProvider
{
    Aspose.Rendering.GarmenixNode GetNode();
}

[Label]
internal interface IStyleSource
{
    CodecKey GetStyle();
}

internal interface IStyleProvider
{
    DataBlockHolder GetDefaultStyle();
}

/// <summary>
/// Fifty numbered slots, each with a getter and a setter of the same type. An implementer must
/// supply all hundred methods, and the interface places no constraint linking one slot to another.
/// </summary>
internal interface IPropertyBlock
{
    kdt GetValue1();
    void SetValue1(kdt value);
    kdt GetValue2();
    void SetValue2(kdt value);
    kdt GetValue3();
    void SetValue3(kdt value);
    kdt GetValue4();
    void SetValue4(kdt value);
    kdt GetValue5();
    void SetValue5(kdt value);
    kdt GetValue6();
    void SetValue6(kdt value);
    kdt GetValue7();
    void SetValue7(kdt value);
    kdt GetValue8();
    void SetValue8(kdt value);
    kdt GetValue9();
    void SetValue9(kdt value);
    kdt GetValue10();
    void SetValue10(kdt value);
    kdt GetValue11();
    void SetValue11(kdt value);
    kdt GetValue12();
    void SetValue12(kdt value);
    kdt GetValue13();
    void SetValue13(kdt value);
    kdt GetValue14();
    void SetValue14(kdt value);
    kdt GetValue15();
    void SetValue15(kdt value);
    kdt GetValue16();
    void SetValue16(kdt value);
    kdt GetValue17();
    void SetValue17(kdt value);
    kdt GetValue18();
    void SetValue18(kdt value);
    kdt GetValue19();
    void SetValue19(kdt value);
    kdt GetValue20();
    void SetValue20(kdt value);
    kdt GetValue21();
    void SetValue21(kdt value);
    kdt GetValue22();
    void SetValue22(kdt value);
    kdt GetValue23();
    void SetValue23(kdt value);
    kdt GetValue24();
    void SetValue24(kdt value);
    kdt GetValue25();
    void SetValue25(kdt value);
    kdt GetValue26();
    void SetValue26(kdt value);
    kdt GetValue27();
    void SetValue27(kdt value);
    kdt GetValue28();
    void SetValue28(kdt value);
    kdt GetValue29();
    void SetValue29(kdt value);
    kdt GetValue30();
    void SetValue30(kdt value);
    kdt GetValue31();
    void SetValue31(kdt value);
    kdt GetValue32();
    void SetValue32(kdt value);
    kdt GetValue33();
    void SetValue33(kdt value);
    kdt GetValue34();
    void SetValue34(kdt value);
    kdt GetValue35();
    void SetValue35(kdt value);
    kdt GetValue36();
    void SetValue36(kdt value);
    kdt GetValue37();
    void SetValue37(kdt value);
    kdt GetValue38();
    void SetValue38(kdt value);
    kdt GetValue39();
    void SetValue39(kdt value);
    kdt GetValue40();
    void SetValue40(kdt value);
    kdt GetValue41();
    void SetValue41(kdt value);
    kdt GetValue42();
    void SetValue42(kdt value);
    kdt GetValue43();
    void SetValue43(kdt value);
    kdt GetValue44();
    void SetValue44(kdt value);
    kdt GetValue45();
    void SetValue45(kdt value);
    kdt GetValue46();
    void SetValue46(kdt value);
    kdt GetValue47();
    void SetValue47(kdt value);
    kdt GetValue48();
    void SetValue48(kdt value);
    kdt GetValue49();
    void SetValue49(kdt value);
    kdt GetValue50();
    void SetValue50(kdt value);
}

internal interface IMemoryBuffer
{
    System.IO.MemoryStream GetStream();
    System.Collections.Generic.List<int> GetOffsets();
    bool IsCompleted();
    void SetCompleted(bool completed);
}

/// <summary>
/// The in modifier makes T contravariant. An ItemCallback&lt;object&gt; can be assigned to an
/// ItemCallback&lt;string&gt; variable, because any string it receives is also an object. Action1
/// further down has the same shape without in, so it does not allow this conversion.
/// </summary>
internal delegate void ItemCallback<in T>(T item);

internal interface IImageCropper
{
    BrushBase Crop(SelneNo.RectangleF area);
}

internal interface IFilterVisitor
{
    bool Visit(IFilterNode node);
}

internal interface IFilterNode
{
    byte GetFlags();
    string GetName();
    string GetTag();
    object GetValue();
    object GetDefault();
    IVersionedNode GetChildren();
}

internal interface IValueSetter
{
    void SetValue(object value);
}

internal interface IDashPattern
{
    void SetPattern(float[] pattern, Predicate2 predicate);
    bool IsValid(float[] pattern);
    float Scale(float value, float factor);
    float Offset(float value);
    float GetPhase();
    float GetWidth();
    float GetMiter();
    float GetDash();
}

/// <summary>
/// Butt is 0 and so is the default value. Round and Square follow as 1 and 2.
/// </summary>
internal enum LineCap2
{
    Butt = 0,
    Round = 1,
    Square = 2,
}

/// <summary>
/// Each value is the four ASCII letters of its name read as a big-endian uint. For acTL, the bytes
/// 0x61, 0x63, 0x54, 0x4C give 0x6163544C, which is 1633899596. Letter case is part of each code,
/// so acTL and ACTL would be different values.
/// </summary>
internal enum ChunkType
{
    acTL = 1633899596,
    fcTL = 1717785676,
    fdAT = 1717846356,
}

/// <summary>
/// A delegate, so an instance can be null. Callers must check for null or guard the invocation,
/// since invoking a null delegate throws NullReferenceException.
/// </summary>
internal delegate bool Predicate3<T>(T item);

internal interface IAnchorProvider
{
    IStreamReader GetAnchor();
}

[Label]
internal interface IChunkReader2
{
    int GetCount();
    BinaryRecord ReadChunk(byte[] data);
}

/// <summary>
/// The indexer returns a sequence rather than a single value, so the contract allows a key to map
/// to zero, one or many values. GetCount is separate from enumeration, and the interface does not
/// say whether it counts keys or pairs.
/// </summary>
internal interface IKeyedCollection<TKey, TValue> : System.Collections.Generic.IEnumerable<epd<TKey, TValue>>, System.Collections.IEnumerable
{
    bool ContainsKey(TKey key);
    int GetCount();
    System.Collections.Generic.IEnumerable<TValue> this[TKey key] { get; }
}

internal interface IFilterMatcher
{
    bool Match(ProcessingException exception);
}

/// <summary>
/// VoidHandler further down has the identical signature but is a different type. Code holding one
/// cannot pass it where the other is expected without wrapping, even though both take and return
/// nothing.
/// </summary>
internal delegate void VoidAction();

/// <summary>
/// Inherits five interfaces. An implementer must provide every member of all of them in addition to
/// the start point, end point and width accessors declared here.
/// </summary>
[Label]
internal interface IGeometryShape : IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    CadPoint GetStartPoint();
    void SetStartPoint(CadPoint point);
    CadPoint GetEndPoint();
    void SetEndPoint(CadPoint point);
    double GetWidth();
    void SetWidth(double width);
}

[Label]
internal interface IStrokeStyle : INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    short GetCapStyle();
    void SetCapStyle(short value);
    System.Collections.Generic.List<CadPoint> GetDashPoints();
    void SetDashPoints(System.Collections.Generic.List<CadPoint> points);
    short GetJoinStyle();
    void SetJoinStyle(short value);
    System.Collections.Generic.List<double> GetDashLengths();
    void SetDashLengths(System.Collections.Generic.List<double> lengths);
    double GetMiterLimit();
    void SetMiterLimit(double value);
    double GetDashOffset();
    void SetDashOffset(double value);
    short GetAlignment();
    void SetAlignment(short value);
    int GetRepeatCount();
    void SetRepeatCount(int value);
    CadPoint GetOrigin();
    void SetOrigin(CadPoint point);
    System.Collections.Generic.List<CadPoint> GetPoints();
    void SetPoints(System.Collections.Generic.List<CadPoint> points);
    short GetStyle();
    void SetStyle(short value);
    double GetScale();
    void SetScale(double value);
    short GetStartCap();
    void SetStartCap(short value);
    short GetEndCap();
    void SetEndCap(short value);
    CadPoint GetExtent();
    void SetExtent(CadPoint point);
    System.Collections.Generic.List<double> GetWeights();
    void SetWeights(System.Collections.Generic.List<double> weights);
}

[Label]
internal interface IStreamDecoder
{
    bool CanDecode(SelneNo.StreamContainer stream);
    WmfObjectBase Decode(SelneNo.StreamContainer stream);
}

internal interface ITypeProvider
{
    IStringList2 GetStyle();
}

internal interface IColorSpaceResolver : IIndexProvider
{
    IRegion GetColorSpaceByIndex(int index);
    IRegion GetColorSpaceByRef(int reference);
    ICharSource GetDefaultSpace();
    string FormatRange(int start, int end);
    string FormatSpan(IRegion start, IRegion end);
}

internal interface ICloneablePath : System.ICloneable
{
    ICloneablePath Clone2();
    void MoveBy(double dx, double dy);
    void Append(AffineMatrix3 matrix);
}

internal interface IBoundedObject : IRenderSettings3, IUnitProvider
{
    SelneNo.Rectangle GetBounds();
    void SetBounds(SelneNo.Rectangle bounds);
    bool GetVisible();
    void SetVisible(bool visible);
}

internal interface IVersionedNode
{
    long GetMajor();
    long GetMinor();
    long GetPatch();
    long GetBuild();
    IConfigNode GetParent();
    string GetLabel();
}

internal interface IXmlLoader
{
    void BeginLoad();
    void EndLoad();
    void ReadElement(System.Xml.XmlTextReader reader);
    void ReadAttributes(System.Xml.XmlTextReader reader);
    void ReadValue(string value);
}

/// <summary>
/// D50 is 0, so an uninitialised WhitePoint value reads as D50 rather than D65.
/// </summary>
[Label]
internal enum WhitePoint
{
    D50 = 0,
    D65 = 1,
}

[Label]
internal interface IBitmapRenderer
{
    LayerEffect GetTag();
    Pair2<int[], SelneNo.Rectangle> RenderTile(int[] pixels, PsdLayer2 layer, SelneNo.Rectangle bounds, SelneNo.Point source, SelneNo.Point destination, PsdLayer owner);
    Pair2<int[], SelneNo.Rectangle> RenderTileAsync(int[] pixels, PsdLayer2 layer, SelneNo.Rectangle bounds, SelneNo.Point source, SelneNo.Point destination, PsdLayer owner);
    void Flush();
    bool GetUseAntialias();
    void SetUseAntialias(bool value);
    BlendMode GetQuality();
    void SetQuality(BlendMode value);
    byte GetOpacity();
    void SetOpacity(byte value);
    bool GetInterpolate();
    void SetInterpolate(bool value);
    bool GetSmooth();
    void SetSmooth(bool value);
}

internal interface ITextSearcher
{
    int GetStart();
    string GetText();
    bool Matches(IScopedConfig config, string text);
    int GetLength();
}

[Label]
internal interface IRenderSettings
{
    byte GetOpacity();
    void SetOpacity(byte value);
    BlendMode GetQuality();
    void SetQuality(BlendMode value);
    bool GetEnabled();
    void SetEnabled(bool value);
}

/// <summary>
/// The result is typed as a plain IEnumerable. The contract does not say whether it is materialised
/// or produced lazily, so callers that enumerate it twice may get the work done twice.
/// </summary>
internal delegate System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, object>> AttributeProvider(object source);

/// <summary>
/// BinaryFunc further down has the same shape and the same type-parameter order, but it is a
/// separate delegate type. Values of one cannot be assigned to the other directly.
/// </summary>
internal delegate TResult Combiner<T1, T2, TResult>(T1 first, T2 second);

[Label]
internal interface IStyledObject : IPolicyProvider
{
    SelneNo.Color GetColor();
    void SetColor(SelneNo.Color color);
    bool GetFlag1();
    void SetFlag1(bool value);
    bool GetFlag2();
    void SetFlag2(bool value);
    bool GetFlag3();
    void SetFlag3(bool value);
    double GetWeight();
    void SetWeight(double value);
    int GetIndex();
    void SetIndex(int value);
    double GetMinSize();
    void SetMinSize(double value);
    double GetMaxSize();
    void SetMaxSize(double value);
    IColorStop[] GetSwatches();
    void SetSwatches(IColorStop[] swatches);
    IMetrics[] GetLayers();
    void SetLayers(IMetrics[] layers);
    GradientShape GetPalette();
    void SetPalette(GradientShape palette);
    string GetName();
    void SetName(string name);
}

internal interface IRecordWriter
{
    void WriteRecord(string name, long offset, System.Type type);
}

internal interface IChunkedStream
{
    int GetChunkCount();
    long GetTotalLength();
    System.Collections.Generic.IEnumerable<byte[]> ReadChunks(byte[] buffer, int offset, int count);
    long GetOffset(int chunk, int position);
    long GetOffsetOf(int chunk);
}

internal interface IRecordFactory
{
    IDocumentWriter CreateRecord(string name, string type, string value, string author, string subject);
}

internal interface ILogger
{
    void Log(string message);
    void LogException(string message, System.Exception exception);
    void LogError(System.Exception exception);
    void LogWarning(string message);
}

internal interface IHasCache
{
    IItemList2 GetCache();
}

internal interface IEnableable
{
    bool IsEnabled();
}

internal interface IGlyphRun
{
    int GetGlyphCount();
    SelneNo.Point GetOrigin();
    bool GetIsRtl();
    int GetLength();
    void SetLength(int length);
    void CopyFrom(IGlyphRun other);
    void SetStart(int start);
    void SetRange(int start, int length);
    /// <summary>
    /// position is passed by ref, so the implementer can advance the caller's read position within
    /// data. The caller's variable holds the updated value after the call.
    /// </summary>
    void ReadGlyphs(byte[] data, int offset, int count, ref int position);
    /// <summary>
    /// The glyph comes back through the ref parameter rather than as a return value. Its starting
    /// value is whatever the caller passed in.
    /// </summary>
    void GetGlyph(int index, ref int glyph);
}

internal enum FontFormat
{
    TTF,
    Type1,
    CFF,
    OTF,
}

internal interface IFontResolver : IPacket
{
    IStringList GetFontFamily();
    IIndexedCollection2 GetFontMetrics();
    long MeasureText(string text, long size);
    void SetSize(long size);
}

internal interface IMediaSource : IStateNode
{
    string GetName();
    string GetMimeType();
    ulong GetSize();
    ulong GetDuration();
    object GetData();
}

[Label]
internal interface IPageFactory
{
    Aspose.Rendering.GarmenixPage CreatePage(float width, float height);
    Transform2D GetDefaults();
}

/// <summary>
/// Values 0 to 6 follow declaration order explicitly, so SourceGraphic is also the default value.
/// Because the numbers are written out, reordering lines leaves them unchanged.
/// </summary>
internal enum FilterInput
{
    SourceGraphic = 0,
    SourceAlpha = 1,
    BackgroundImage = 2,
    BackgroundAlpha = 3,
    FillPaint = 4,
    StrokePaint = 5,
    Filter = 6,
}

internal interface IDisposableHandler
{
    void Handle(object item);
}

internal interface IStateStack
{
    System.Collections.Generic.Stack<Transform2D> GetStates();
    void Push(IPathProvider path);
    void Pop(IPathProvider path);
}

internal interface IDocumentSession : cxd, IHasCache, IFontResolver2
{
    IContainer2 GetDocument();
    StyleScope GetResource(string name);
    void SetResource(string name, StyleScope scope);
    void Open(string name);
    void Close(string name);
}

/// <summary>
/// Development is 0 and Production is 3. Any numeric comparison between stages, such as stage &gt;=
/// Stage, follows this line order, so inserting a member in the middle changes those comparisons.
/// </summary>
[InternalMarker]
internal enum DeploymentStage
{
    Development,
    QA,
    Stage,
    Production,
}

internal interface IBorderSettings
{
    EmfCanvas GetStyle();
    void SetStyle(EmfCanvas style);
    bool GetTop();
    void SetTop(bool value);
    bool GetRight();
    void SetRight(bool value);
    bool GetBottom();
    void SetBottom(bool value);
    void SetOffset(SelneNo.Point offset);
    void SetArea(SelneNo.Rectangle area);
}

internal interface INodeRenderer
{
    void RenderNode(Aspose.Rendering.GarmenixNode node, SelneNo.RectangleF bounds, Transform2D transform);
}

[Label]
internal interface IAnimationSettings
{
    int GetFrameCount();
    System.Guid GetId();
    void SetId(System.Guid id);
    bool GetLooping();
    void SetLooping(bool value);
    int GetDelay();
    void SetDelay(int value);
    int GetWidth();
    void SetWidth(int value);
    int GetHeight();
    void SetHeight(int value);
    BlendModeType GetDisposal();
    void SetDisposal(BlendModeType value);
    double GetScaleX();
    void SetScaleX(double value);
    double GetScaleY();
    void SetScaleY(double value);
    double GetSkewX();
    void SetSkewX(double value);
    double GetSkewY();
    void SetSkewY(double value);
    SelneNo.Rectangle GetClipBounds();
    void SetClipBounds(SelneNo.Rectangle value);
    double[] GetMatrix();
    void SetMatrix(double[] value);
    double[] GetDashes();
    void SetDashes(double[] value);
    double[] GetWeights();
    void SetWeights(double[] value);
    LengthUnit GetBlend();
    void SetBlend(LengthUnit value);
    LengthUnit GetCompose();
    void SetCompose(LengthUnit value);
    double GetTime();
    void SetTime(double value);
    double GetTimeScale();
    void SetTimeScale(double value);
    double GetOpacityValue();
    void SetOpacityValue(double value);
    int GetRepeat();
    void SetRepeat(int value);
    int GetLoopCount();
    void SetLoopCount(int value);
    WmfObjectBase[] GetFrames();
    void SetFrames(WmfObjectBase[] frames);
}

[Label]
internal interface IImageDecoder : IStyleSource
{
    PsdImage Decode(SelneNo.StreamContainer stream, long length, PsdHeader header, SelneNo.IColorPalette palette, SelneNo.Sources.StreamSource source, SelneNo.Sources.StreamSource fallbackSource, SelneNo.LoadOptions loadOptions);
}

[Label]
internal interface IImageSaver : IFormatProvider2
{
    bool Save(ImageBase image, SelneNo.ImageOptionsBase options);
    SelneNo.IImageExporter GetExporter();
}

internal interface ITextStyle : FilterElementBase
{
    FilterInput GetFilterInput();
    void SetFilterInput(FilterInput value);
    string GetFontName();
    void SetFontName(string value);
    string GetFontFamily();
    void SetFontFamily(string value);
}

internal interface IGroupedShapes : IBidirectionalEnumerator, System.IDisposable
{
    /// <summary>
    /// The SpecialName attribute marks these three members for special handling by tools that read
    /// metadata. The remaining members of the interface carry no such mark.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    IConfigNode GetShapes();
    [System.Runtime.CompilerServices.SpecialName]
    long GetCount();
    [System.Runtime.CompilerServices.SpecialName]
    IItemLookup GetEnumerator();
    IConfigNode GetItem1();
    IConfigNode GetItem2();
    IConfigNode GetItem3();
    IConfigNode GetItem4();
    IConfigNode GetItem5();
    IConfigNode GetItem6();
    IConfigNode GetItem7();
    IConfigNode GetItem8();
}

internal interface IImageWriter
{
    void Write(System.IO.Stream stream);
    void WriteToFile(string path);
    void WriteWithOptions(System.IO.Stream stream, hdg options);
}

[Label]
internal interface ITextRenderer
{
    string GetText();
    SelneNo.Font GetFont();
    SelneNo.Color GetColor();
    string GetAlignment();
    void DrawText(string text, SelneNo.Point location, float size, SelneNo.Color color);
    void DrawTextLine(string text);
    void DrawTextSized(string text, float size);
    void DrawTextColored(string text, SelneNo.Color color);
    void DrawTextSizedColored(string text, float size, SelneNo.Color color);
    void DrawTextAt(string text, SelneNo.Point location, float size);
    void DrawTextAtColored(string text, SelneNo.Point location, SelneNo.Color color);
    void DrawTextPoint(string text, SelneNo.Point location);
}

internal interface IBoxed
{
    object GetValue();
}

[Label]
internal interface IColorStyled : IPolicyProvider
{
    SelneNo.Color GetColor();
    void SetColor(SelneNo.Color color);
}

[Label]
internal interface IColorStop
{
    SelneNo.Color GetColor();
    void SetColor(SelneNo.Color color);
    int GetOffset();
    void SetOffset(int offset);
    int GetIndex();
    void SetIndex(int index);
}

internal interface INameSource
{
    string[] GetNames();
    string GetDefaultName();
}

/// <summary>
/// Takes no arguments, so every call must produce a T on its own. Whether each call creates a fresh
/// value or returns a shared one is up to the delegate target.
/// </summary>
internal delegate T ValueFactory<T>();

internal interface IDocumentModel : IConfigNode, IFontSource, bxl, ILookup
{
    IFontSet GetSection();
    IResourceLookup GetStyles();
    IScopedConfig GetRoot();
    IScopedConfig GetNode(string name);
    gtr GetSettings();
    IQueryBuilder GetTable(string name);
    gfa GetField(string name);
    ggp GetBookmark(string name);
    esm GetRange(string start, string end);
    ecs GetList(string name);
    pk GetHeader(string name);
    IFontSet GetImage(string name, string type, string source, string description);
    bso GetFooter(string name);
    IConfigNode Insert(IConfigNode node, bool before);
    IScopedConfig Find(string name, string value);
    ecs FindList(string name, string value);
    bso FindFooter(string name, string value);
    IScopedConfig FindNode(string name);
    string GetPostScriptName();
    string GetCopyright();
    bool GetIsDirty();
    void SetIsDirty(bool value);
    string GetTrademark();
    void SetTrademark(string value);
    bool GetIsReadOnly();
    void SetIsReadOnly(bool value);
    string GetTitle2();
    void SetTitle(string value);
    IConfigNode Remove(IConfigNode node);
    IKeyValueStore GetInfo();
    void Clear3();
    IConfigNode Replace(IConfigNode node, string oldValue, string newValue);
    ead GetTemplate();
    string GetAuthor();
    void SetAuthor(string value);
    string GetComments();
    void SetComments(string value);
    void Load();
    void Save();
    void Import(string[] paths);
    void Export(string[] paths);
}

/// <summary>
/// IScaler2 further down declares the same single method but is a separate interface. A class
/// implementing only one of them cannot be passed where the other is required.
/// </summary>
internal interface IScaler
{
    long Scale(long value);
}

internal interface IIndexedPalette : SelneNo.IColorPalette
{
    short GetCount();
    bool GetHasAlpha();
    SelneNo.Color GetColor2();
    byte[] GetData();
    int GetIndex();
}

internal delegate void VoidHandler();

/// <summary>
/// The nested structs are declared public, but they sit inside an internal static class, so they
/// are reachable only where Structs itself is.
/// </summary>
internal static class Structs
{
    /// <summary>
    /// Mutable value type with public fields. default(PointStruct) has every coordinate and Weight
    /// at zero, and copying it copies all four fields.
    /// </summary>
    public struct PointStruct
    {
        public long X;
        public long Y;
        public long Z;
        public double Weight;
    }

    public struct SizeStruct
    {
        public int Width;
        public int Height;
        public int Depth;
        public int Layers;
        public int Frames;
    }

    /// <summary>
    /// Offset is a 64-bit unsigned value while Length is a signed 32-bit int, so a length can hold
    /// a negative number but an offset cannot.
    /// </summary>
    public struct TagStruct
    {
        public ushort Tag;
        public ulong Offset;
        public int Length;
    }
}

/// <summary>
/// A [Flags] enum whose members occupy separate bits, so they combine with |. For example,
/// LockImagePixels | LockPosition is 2 | 4 = 6, and (value &amp; LockPosition) != 0 tests a single
/// bit.
/// </summary>
[System.Flags]
[Label]
internal enum LockOptions
{
    None = 0,
    LockTransparentPixels = 1,
    LockImagePixels = 2,
    LockPosition = 4,
    /// <summary>
    /// 7 is 1 | 2 | 4, so LockAll sets every defined bit. HasFlag(LockAll) is true only when all
    /// three locks are present.
    /// </summary>
    LockAll = 7,
}

internal interface IBufferFilter
{
    byte[] Filter(byte[] buffer, int offset, int count);
}

internal interface IBlockProvider
{
    DjvuPageNode[] GetBlocks();
}

/// <summary>
/// Four inputs and one result, all as separate type parameters, so each argument and the result can
/// have a different type.
/// </summary>
internal delegate TResult Selector2<T1, T2, T3, T4, TResult>(T1 first, T2 second, T3 third, T4 fourth);

internal interface IRegion
{
    int GetTag();
    void SetTag(int value);
    int GetX();
    void SetX(int value);
    int GetY();
    void SetY(int value);
    int GetWidth();
    void SetWidth(int value);
    int GetHeight();
    void SetHeight(int value);
    string GetName();
    void SetName(string value);
}

[Label]
internal interface IPictureSettings : IPolicyProvider
{
    bool GetEnabled();
    void SetEnabled(bool value);
    double GetScale();
    void SetScale(double value);
    string GetTitle();
    void SetTitle(string value);
    string GetLabel();
    void SetLabel(string value);
    string GetCaption();
    void SetCaption(string value);
    int GetMinWidth();
    void SetMinWidth(int value);
    int GetMaxWidth();
    void SetMaxWidth(int value);
    int[] GetSizes();
    void SetSizes(int[] value);
    int GetMinHeight();
    void SetMinHeight(int value);
    int GetMaxHeight();
    void SetMaxHeight(int value);
}

/// <summary>
/// Only a getter is declared, so code holding the interface cannot replace Kernel through it.
/// </summary>
internal interface IKernelHolder<T>
{
    T Kernel { get; }
}

/// <summary>
/// T is constrained to a reference type that implements the non-generic IList. Value types and
/// generic-only list types that lack IList cannot be used. Count and capacity are uint, so they
/// cannot be negative.
/// </summary>
internal interface IOrderedCollection<T> : ArrayValueBase<T> where T : class, System.Collections.IList
{
    uint GetCount();
    uint GetCapacity();
    void SetCapacity(uint capacity);
}

internal interface ITitledItem : IIdentity
{
    string GetTitle();
}

internal interface IAsyncSource : IBidirectionalEnumerator, System.IDisposable
{
    [System.Runtime.CompilerServices.SpecialName]
    IConfigNode GetItems();
    IConfigNode GetFirst();
    [System.Runtime.CompilerServices.SpecialName]
    long GetCount();
    [System.Runtime.CompilerServices.SpecialName]
    IItemLookup GetEnumerator();
    bool IsEmpty();
    IConfigNode GetItem1();
    IConfigNode GetItem2();
    void Reset();
}

internal interface IEnumeratorProvider
{
    IEnumeratorLegacy GetEnumerator3();
}

/// <summary>
/// Each value is the four ASCII letters of its name read as a big-endian int. For IHDR, the bytes
/// 0x49, 0x48, 0x44, 0x52 give 0x49484452, which is 1229472850. Letter case matters: bKGD and BKGD
/// would differ.
/// </summary>
internal enum ChunkName
{
    eXIf = 1700284774,
    IHDR = 1229472850,
    PLTE = 1347179589,
    IDAT = 1229209940,
    IEND = 1229278788,
    hIST = 1749635924,
    bKGD = 1649100612,
    tRNS = 1951551059,
    gAMA = 1732332865,
    cHRM = 1665684045,
    sBIT = 1933723988,
    tEXt = 1950701684,
    zTXt = 2052348020,
    tIME = 1950960965,
    pHYs = 1883789683,
    iTXt = 1767135348,
    /// <summary>
    /// default(ChunkName) is Unknown. No four-letter code can produce 0, because every letter byte
    /// is non-zero.
    /// </summary>
    Unknown = 0,
}

internal interface IProcessor<T> where T : DataNode
{
    T Process();
}

/// <summary>
/// T must be a reference type with a public parameterless constructor, so implementers are free to
/// write new T().
/// </summary>
internal interface IEncoder<T> where T : class, new()
{
    void Encode(StreamFilterState state, T value);
    void EncodeWithQuality(StreamFilterState state, T value, byte quality, int level);
    void EncodeWithTag(StreamFilterState state, T value, ushort tag);
}

internal interface IPaletteSource
{
    ushort[] GetPalette();
    /// <summary>
    /// position is passed by ref, so the implementer can advance the caller's index into buffer,
    /// and the caller sees the new value after the call.
    /// </summary>
    byte[] Read(byte[] buffer, ref int position);
    void Write(byte[] buffer, int offset, int count, int stride);
    void Flush();
}

internal interface IMetadataProvider
{
    IDrawingSurface GetMetadata(CloneableItemList items);
    FontProviderBase GetEntry(DocumentBase document);
    ITextInfo GetEntries(DocumentBase document);
    ISignedItem GetRecord(StreamSource2 source, TrueTypeFont font);
}

internal delegate TResult Transformer<T1, T2, T3, TResult>(T1 first, T2 second, T3 third);

internal interface IPathSource
{
    System.Drawing.Drawing2D.GraphicsPath GetOutline(int index);
    System.Drawing.Drawing2D.GraphicsPath GetFill(int index);
    System.Drawing.RectangleF GetBounds3(int index);
    ITypeface GetFont();
    int GetLength(int index);
    int[] GetIndices(int index, int count, int[] buffer);
    System.Drawing.PointF GetPoint(int index);
    float[] GetValues(int index, int count, float[] buffer);
    System.Drawing.Drawing2D.Matrix GetTransform(int index);
    System.Drawing.Drawing2D.GraphicsPath GetClip(int index);
    System.Drawing.RectangleF GetTotalBounds();
    void SetPoint(int index, System.Drawing.PointF point);
    void SetTransform(int index, System.Drawing.Drawing2D.Matrix matrix);
    void SetVisible(int index, bool visible);
    bool IsVisible(int index);
    int GetCount();
    System.Drawing.Drawing2D.GraphicsPath GetOutlineAll();
    System.Drawing.Drawing2D.GraphicsPath GetOutlineAt(float x, float y);
    System.Drawing.RectangleF GetClipBounds();
    System.Drawing.RectangleF GetBoundsFor(TextRunMap map);
}

internal interface IItemLookup
{
    short GetItemIndex(IConfigNode node);
}

internal delegate TResult BinaryFunc<T1, T2, TResult>(T1 first, T2 second);

/// <summary>
/// A class rather than a bare bool. Every holder of the same instance shares one flag, so setting
/// Value through one reference is seen through all the others.
/// </summary>
internal sealed class OptionsFlag
{
    public bool Value;
}

internal interface INodeLink
{
    string GetTag();
    bool GetIsSet();
    void SetIsSet(bool value);
    IConfigNode GetTarget();
    INodeLink GetParent();
    string GetPath();
    string GetSource();
    IStringList GetDefinition();
}

/// <summary>
/// The five real orders are numbered 0 to 4 in declaration order. ProgUnknown is −1, outside that
/// range, so a check such as value &gt;= 0 separates known orders from the unknown marker.
/// </summary>
internal enum ProgressionOrder2
{
    ProgUnknown = -1,
    LRCP = 0,
    RLCP = 1,
    RPCL = 2,
    PCRL = 3,
    CPRL = 4,
}

[Label]
internal interface IPathStrokeStyle : IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    CadPoint GetStart();
    void SetStart(CadPoint point);
    double GetWidth();
    void SetWidth(double width);
    double GetLength();
    void SetLength(double length);
}

internal enum ResizeFilter
{
    Adaptive = 0,
    Lanczos3 = 1,
    Wbrf = 2,
}

internal interface IImageData : System.IDisposable
{
    int GetWidth();
    int GetHeight();
    double GetHorizontalResolution();
    double GetVerticalResolution();
    System.IO.Stream GetStream();
    string GetFormat();
    bool GetIsCached();
    int[] GetPalette();
    bool GetIsIndexed();
    void Load(System.IO.Stream stream);
    void SaveRegion(System.IO.Stream stream, System.Drawing.Rectangle area, int quality);
    void SaveWithQuality(System.IO.Stream stream, int quality);
    void Draw(IRegionRenderer renderer, System.Drawing.Rectangle area);
    void DrawAll(IRegionRenderer renderer);
    bool GetIsTransparent();
    System.Guid GetId();
}

internal interface IEnumerableSource<T> : IEnumeratorProvider
{
    IEnumeratorOf<T> GetEnumerator();
}

/// <summary>
/// The params modifier lets callers list arguments inline. Calling with none still passes an empty
/// array, not null, unless null is passed explicitly.
/// </summary>
internal delegate TResult ArgumentsFunc<T, TResult>(T target, params object[] arguments);

/// <summary>
/// Values are explicit and match declaration order from 0 to 5, so Loaders is also the default
/// value.
/// </summary>
internal enum CodecKind
{
    Loaders = 0,
    Exporters = 1,
    Writers = 2,
    CadEntityExporters = 3,
    ImageSizeEstimators = 4,
    Renderers = 5,
}

internal interface IImageSource
{
    SelneNo.RasterImage GetImage();
    void SetImage(SelneNo.RasterImage image);
    SelneNo.Sources.StreamSource GetStreamSource();
    void SetStreamSource(SelneNo.Sources.StreamSource source);
    SelneNo.Sources.StreamSource GetFallbackSource();
    void SetFallbackSource(SelneNo.Sources.StreamSource source);
}

internal interface IOrdinalMapper
{
    int MapOrdinal(int ordinal);
}

internal interface IArrayProvider<T>
{
    T[] GetArray(int length);
    void SetArray(T[] array);
}

/// <summary>
/// Each value packs a four-character signature into a big-endian uint. For example, "PELVILIA " is
/// 0x58595A20, which is 1482250784, and the trailing space is part of the signature. The values are
/// compared against bytes read from a file, so they must not be renumbered.
/// </summary>
internal enum ColorSpaceKind : uint
{
    PelviliaData = 1482250784,
    LabData = 1281450528,
    LuvData = 1282766368,
    YCbCrData = 1497588338,
    YxyData = 1501067552,
    RgbData = 1380401696,
    GrayData = 1196573017,
    HsvData = 1213421088,
    HlsData = 1212961568,
    /// <summary>
    /// CmykData and CmyData differ only in the lowest byte: 1129142603 − 1129142560 = 43. Their
    /// first three signature characters are therefore the same.
    /// </summary>
    CmykData = 1129142603,
    CmyData = 1129142560,
    /// <summary>
    /// From N2ColorData to N9ColorData, each value is 16777216 (one step in the top byte) above the
    /// previous one. N10CcolorData is 134217728 (eight steps) above N9ColorData. The one-step
    /// pattern then resumes through N15ColorData.
    /// </summary>
    N2ColorData = 843271250,
    N3ColorData = 860048466,
    N4ColorData = 876825682,
    N5ColorData = 893602898,
    N6ColorData = 910380114,
    N7ColorData = 927157330,
    N8ColorData = 943934546,
    N9ColorData = 960711762,
    N10CcolorData = 1094929490,
    N11ColorData = 1111706706,
    N12ColorData = 1128483922,
    N13ColorData = 1145261138,
    N14ColorData = 1162038354,
    N15ColorData = 1178815570,
    NamedData = 1852662636,
    UnknownData = 1061109567,
}

internal interface ITextDecoder
{
    /// <summary>
    /// handled is passed by ref, so the decoder can set the caller's flag alongside returning the
    /// decoded string. Its value on entry is whatever the caller supplied.
    /// </summary>
    string Decode(byte[] data, ResourceKind kind, string encoding, ref bool handled);
    void SetOptions(ExportRequest request);
    string DecodeWithEncoding(byte[] data, string encoding);
}

internal interface IFontSource
{
    void LoadFont(string name, IDataSink sink, bool embedded);
    bool HasFont(IStateNode node);
    void AddFont(string name, IDataSink sink, bool embedded);
}

internal interface IFontRegistry
{
    void RegisterFont(string name);
    void UnregisterFont(string name);
    void ClearFonts();
}

internal interface IScaler2
{
    long Scale(long value);
}

internal interface IProgressSource
{
    SelneNo.ProgressEventHandler ProgressEventHandler { get; }
}

internal interface ITextMetrics : FontFamilyRecord, IPacket
{
    string GetFontName();
    string GetFeatures();
    string GetFamily();
    string GetStyle();
    string GetWeight();
    string GetSize();
}

internal delegate void Action1<T>(T item);

internal interface IStringConverter
{
    string ToString(object value);
    object FromString(string text);
}

/// <summary>
/// Both values are explicit and neither is 0, so default(HashAlgorithm) matches no named member.
/// </summary>
internal enum HashAlgorithm
{
    Sha12 = 128,
    Sha2562 = 256,
}

internal interface ISignedItem
{
    void Sign();
    long GetLength();
    DocumentBase GetSignature();
}

internal interface IDeviceContext
{
    int GetWidth();
    int GetHeight();
    int SetFillMode(SelneNo.FillMode fillMode);
    SelneNo.FileFormats.Emf.MetaObject CreatePenObject(SelneNo.Pen pen);
    SelneNo.FileFormats.Emf.MetaObject CreateBrushObject(SelneNo.Brush brush);
    SelneNo.FileFormats.Emf.MetaObject CreateFontObject(SelneNo.Font font);
}

/// <summary>
/// The byte underlying type keeps each value in one byte. The five members are 0 to 4 by
/// declaration order.
/// </summary>
internal enum PostScriptTokenKind : byte
{
    String,
    Number,
    RadixNumber,
    Procedure,
    Name,
}

[Label]
internal struct CubicPoint
{
    public double X1;
    public double Y1;
    public double X2;
    public double Y2;
    public double Weight;
}

internal delegate int IntCallback(int index, int[] values, int count);

/// <summary>
/// A struct holding array references. Copying it copies the references, not the arrays, so two
/// copies share the same Values, Offsets, Points and other arrays, while their counts stay
/// independent. default(DecoderState8) leaves every array null and every number zero.
/// </summary>
internal struct DecoderState8
{
    public double[] Values;
    public int Count;
    public int Width;
    public int Height;
    public int Stride;
    public int[] Offsets;
    public int[] Lengths;
    public int[] Indices;
    public int[] Codes;
    public Structs.PointStruct[] Points;
    public int PointCount;
    public double Scale;
    public int TagCount;
    public Structs.TagStruct[] Tags;
    public int SizeCount;
    public int Flags;
    public Structs.SizeStruct[] Sizes;
}

internal delegate void PairAction<T1, T2>(T1 first, T2 second);

internal interface ICompressor
{
    byte[] Compress(byte[] data);
    int GetLevel();
    long GetLength();
}

/// <summary>
/// Numbered by declaration order, so Binary is 0 and Boolean is 9. Inserting a member shifts the
/// values that follow it.
/// </summary>
[Label]
internal enum TokenKind
{
    Binary,
    StartList,
    EndList,
    StartDict,
    EndDict,
    MapKey,
    Whitespace,
    Integer,
    Double,
    Boolean,
}

internal interface IDigestSource
{
    byte[] GetDigest();
}

internal delegate object ArgumentsCallback<T>(params object[] arguments);

/// <summary>
/// Like IFontNameProvider, this extends both IConfigNode and IFontSource, so an implementer must
/// also provide LoadFont, HasFont and AddFont.
/// </summary>
internal interface IFontSet : IConfigNode, IFontSource
{
    string GetName3();
    INodeCollection GetRegular();
    INodeCollection GetBold();
    string GetFamilyName();
    string GetStyleName();
    string GetDisplayName();
}

#pragma warning restore 0067
