/*
 * Turns layout context into rendered shapes, builds path segments, caches built paths, holds TIFF
 * writing defaults, checks cipher calls before dispatch, tracks a scrolled window, supplies
 * default property values and finds header or footer parts. Both shape converters build a text
 * frame at the origin, apply models in a fixed order, then hand the shape to ShapeLayout3 to
 * render. ScrollPositionTracker re-reads native scroll state before every read or write, so its
 * position stays tied to the window. HeaderFooterManager keeps one layout object that the add,
 * remove, process and lookup methods all share until ResetSections replaces it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

#region Class Internal - Internal Class

internal static class ShapeConverter3
{
    /// <summary>
    /// The frame starts at (0,0) and takes its size from the context, so the transform only carries
    /// width and height. The context model is assigned first and the default model second, then the
    /// context's base shape is attached before ShapeLayout3 renders with the context's value from
    /// bgym().
    /// </summary>
    public static Drawable ConvertShape(ContextSource context)
    {
        System.Drawing.RectangleF frame = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, context.bgyn());
        TextFrameShape shape = new TextFrameShape(ShapeType2.None);
        shape.Assign(context.bgyt().bfjt().dqpv());
        shape.Assign(CreateDefaultModel());
        shape.fkgs = CreateTransform(frame);
        shape.dqgo((ZenbeMex.Drawing.ShapeBase)context.bgzb());
        ShapeLayout3 layout = new ShapeLayout3(shape);
        return layout.RenderShape(context.bgym());
    }
    /// <summary>
    /// Same steps as ConvertShape, but inside a new group. A solid Auto-coloured rectangle the size
    /// of the frame goes into the group first and the rendered text second. The shape also gets one
    /// more model, from bfju().aqyf(), before the other two.
    /// </summary>
    public static Drawable ConvertShapeWithFrame(ContextSource context)
    {
        ShapeGroup group = new ShapeGroup(null);
        System.Drawing.RectangleF frame = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, context.bgyn());
        DrawingShape background = DrawingShape.dbyc(frame);
        background.dbyc((FillSource2)new SolidFill(ColorValue2.Auto));
        group.ahsr((Drawable)background);
        TextFrameShape shape = new TextFrameShape(ShapeType2.None);
        shape.Assign(context.bgyt().bfju().aqyf());
        shape.Assign(context.bgyt().bfjt().dqpv());
        shape.Assign(CreateDefaultModel());
        shape.fkgs = CreateTransform(frame);
        shape.dqgo((ZenbeMex.Drawing.ShapeBase)context.bgzb());
        ShapeLayout3 layout = new ShapeLayout3(shape);
        group.ahsr(layout.RenderShape(context.bgym()));
        return group;
    }
    /// <summary>
    /// Copies the rectangle field by field. For a frame built from PointF.Empty and a size of 100
    /// by 50, this gives left 0, top 0, width 100 and height 50.
    /// </summary>
    private static ShapeTransform2 CreateTransform(System.Drawing.RectangleF bounds)
    {
        ShapeTransform2 transform = new ShapeTransform2();
        transform.SetLeft(bounds.X);
        transform.SetTop(bounds.Y);
        transform.SetWidth((double)bounds.Width);
        transform.SetHeight((double)bounds.Height);
        return transform;
    }
    /// <summary>
    /// Builds a new model on each call from a looked-up name, so every converted shape gets its own
    /// instance.
    /// </summary>
    private static DocumentModel CreateDefaultModel()
    {
        return NameConverter.dhtw(StringTable2.Lookup( -2076717074 ));
    }
}

#endregion

#region Class Internal - Internal Class

/// <summary>
/// Holds no state of its own; the base class receives a fixed name from the string table.
/// </summary>
internal sealed class DefaultCanvas : TitledBase
{
    internal DefaultCanvas():base(StringTable2.Lookup( -2076440234 ))
    {
    }
}


#endregion

#region Class Internal - Internal Class

internal sealed class PolyLinePath : BufferView
{
    /// <summary>
    /// The two constructors without a flag pass true to the base, so they match the flag
    /// constructors called with true.
    /// </summary>
    public PolyLinePath(int start,NodeBase2 owner) : base(true,start,owner)
    {
    }

    public PolyLinePath(int start,int count,NodeBase2 owner) : base(true,start,count,owner)
    {
    }

    public PolyLinePath(bool flag,int start,NodeBase2 owner) : base(flag,start,owner)
    {
    }

    public PolyLinePath(bool flag,int start,int count,NodeBase2 owner) : base(flag,start,count,owner)
    {
    }
    internal PolyLinePath(int kind,int start,int count,NodeBase2 owner) : base(kind,start,count,owner)
    {
    }
    /// <summary>
    /// Only kind 1 is handled here; every other kind goes to the base class. For kind 1, when
    /// acey() is false the source is asked for the range acfb()..acfc() directly. Otherwise the
    /// source's whole path for the kind is wrapped in tmn together with that range.
    /// </summary>
    internal override IFrameSink CreateSegmentPath(int kind)
    {
        if (1!=kind)
        {
            return base.CreateSegmentPath(kind);
        }
        AsnObject source = acfe().zip();
        if (!this.acey())
        {
            return source.achj(kind,acfb(),acfc());
        }
        return new tmn(acfb(),acfc(),source.achj(kind));
    }

    /// <summary>
    /// Works like CreateSegmentPath, but takes the range from the caller instead of from acfb() and
    /// acfc().
    /// </summary>
    internal override IFrameSink CreateSegmentPathAt(int kind,int start,int count)
    {
        if (1!=kind)
        {
            return base.CreateSegmentPathAt(kind,start,count);
        }
        AsnObject source = acfe().zip();
        if (!this.acey())
        {
            return source.achj(kind,start,count);
        }
        return new tmn(start,count,source.achj(kind));
    }

    /// <summary>
    /// The source is cast to NodeBase2, so a source of any other type throws InvalidCastException
    /// here.
    /// </summary>
    internal override ArgumentList CreateTransformed(AsnObject source)
    {
        return new NodeCollection2((NodeBase2)source);
    }

    /// <summary>
    /// Returns a new PolyLinePath that keeps this view's acet and owner and only changes the range,
    /// so offsets taken from it keep the kind-1 handling above.
    /// </summary>
    internal override SourceStream CreateOffset(int start,int count)
    {
        return new PolyLinePath(acet,start,count,acew);
    }
}


#endregion

#region Class Internal - Internal Class

/// <summary>
/// Builds a path figure once and reuses it. Subclasses supply the build step and the closed and
/// empty checks.
/// </summary>
internal abstract class CachedPathBuilder : RecordParser4
{
    #region Field
    // 字段

    private PathFigure cachedPath;

    #endregion

    #region Constructor
    // 构造函数

    protected CachedPathBuilder()
    {
    }
    #endregion

    // 方法
    public PathFigure GetPath(System.Drawing.PointF origin)
    {
        // The origin is used only on the first call that produces a path. Later calls return the
        // cached figure whatever origin they pass. If BuildPath returns null, nothing is cached
        // and the next call builds again.
        return cachedPath ?? (cachedPath = BuildPath(origin));
    }

    /// <summary>
    /// Returns a new array one longer than the input with first at index 0. For example, three
    /// points give four, and the originals move to indices 1 to 3. The input array is left
    /// unchanged.
    /// </summary>
    protected static System.Drawing.PointF[] PrependPoint(System.Drawing.PointF[] points,System.Drawing.PointF first)
    {
        System.Drawing.PointF[] result = new System.Drawing.PointF[points.Length + 1];
        result[0] = first;
        points.CopyTo(result,1);
        return result;
    }

    protected abstract PathFigure BuildPath(System.Drawing.PointF origin);
    public abstract bool IsClosed();
    public abstract bool IsEmpty();
}

#endregion

#region Class Internal - Internal Class

internal sealed class OffsetCalculator2 : AggregateFunction
{
    public OffsetCalculator2()
    {
    }

    /// <summary>
    /// Builds a new Measure from the current value plus the amount and leaves current as it is. For
    /// example, 2.5 plus 1.5 gives a Measure of 4.0.
    /// </summary>
    protected override Measure AccumulateDouble(Measure current,double amount)
    {
        return new Measure(current.ezsf() + amount);
    }
}
#endregion

#region Class Internal - Internal Class

/// <summary>
/// Exposes a sequence only as IEnumerable, so callers cannot cast the wrapper back to the list or
/// collection behind it. Each enumeration is delegated to the wrapped source, so later changes to
/// that source show up.
/// </summary>
internal sealed class ReadOnlyEnumerable<T> : System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
{
    #region Field
    // 字段

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.IEnumerable<T> source;
    #endregion

    internal ReadOnlyEnumerable(System.Collections.Generic.IEnumerable<T> items)
    {
        // Null is rejected at construction, so enumeration never has to check for it.
        if (null==items)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077837040));
        }
        source = items;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return source.GetEnumerator();
    }

    public System.Collections.Generic.IEnumerator<T> GetEnumerator()
    {
        return source.GetEnumerator();
    }
}


#endregion

#region Struct Internal - Internal Class

/// <summary>
/// A mutable value type. A setter called on a copy, such as one read out of a field through a
/// getter, changes only that copy and not the stored state.
/// </summary>
internal struct ListFormatState
{
    #region Field
    // 字段

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int level;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private cpz style;

    /// <summary>
    /// Null means no value has been set; the default struct starts with null here and zero for
    /// level and index.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CmykColor? language;


    #endregion

    #region Property
    // 属性

    public readonly int GetLevel()
    {
        return level;
    }
    public void SetLevel(int value)
    {
        level = value;
    }
    public readonly int GetIndex()
    {
        return index;
    }
    public void SetIndex(int value)
    {
        index = value;
    }
    public readonly cpz GetStyle()
    {
        return style;
    }

    public void SetStyle(cpz value)
    {
        style = value;
    }
    public readonly CmykColor? GetLanguage()
    {
        return language;
    }

    public void SetLanguage(CmykColor? value)
    {
        language = value;
    }
    #endregion
}


#endregion

#region Class Internal - Internal Class

/// <summary>
/// Plain field bag for TIFF image options. Fields the constructor does not set keep their zero or
/// null defaults; for example, ImageWidth starts at 0 and Tags at null.
/// </summary>
internal sealed class TiffEncodingSettings
{
    #region Field
    // 字段

    public int ImageWidth;

    public int ImageHeight;

    public int PageCount;

    public int BitsPerSample;

    public int StripCount;

    public int SamplesPerPixel;

    public qx Compression;

    public short Orientation;

    public NumberFormatKind SampleFormat;

    public ImageOptions PlanarConfig;

    public nnf Photometric;

    public HalftoneMode ImageType;

    public nss FillOrderMode;

    public kw Origin;

    public short Threshold;

    public int ExtraSamples;

    public ushort TileWidth;

    public ushort TileHeight;

    public double XPosition;

    public double YPosition;

    public float XResolution;

    public float YResolution;

    public cyy ResolutionUnit;

    public PlanarLayout DataType;

    public float MinimumValue;

    public float MaximumValue;

    public short JpegQuality;

    public qvo[] Tags;

    public int ExifOffset;

    public int GpsOffset;

    public ulong[] ByteCounts;

    public ulong[] StripOffsets;

    public bool IsLittleEndian;

    public int StripIndex;

    public long[] TileOffsets;

    public com Centering;

    public float[] Palette;

    public int Quality;

    public string Description;

    public int PageNumber;

    public Payload2[] SubImages;

    /// <summary>
    /// The flat arrays are allocated with fixed lengths up front, so callers can write to their
    /// slots without creating them first.
    /// </summary>
    public int[] Margins = new int[4];

    public short[] BitsPerSampleArray = new short[2];

    /// <summary>
    /// Only the outer array is allocated; each of the three inner arrays stays null until it is
    /// assigned.
    /// </summary>
    public short[][] ChromaSubsampling = new short[3][];

    public short[] DotRange = new short[2];

    public short[] SubSampling = new short[2];

    /// <summary>
    /// Like ChromaSubsampling, the three inner arrays start as null.
    /// </summary>
    public short[][] TransferFunction = new short[3][];
    #endregion

    /// <summary>
    /// Sets the non-zero defaults, such as one sample per pixel, one page, little-endian order,
    /// inch units and ExtraSamples of -1. SubSampling is set to 2 by 2; the other arrays keep zeros
    /// from allocation.
    /// </summary>
    public TiffEncodingSettings()
    {
        Compression = qx.None;
        PlanarConfig = ImageOptions.None;
        Photometric = nnf.MINISWHITE;
        DataType = PlanarLayout.UNKNOWN;
        FillOrderMode = nss.MSB2LSB;
        Orientation = 1;
        ImageType = HalftoneMode.BILEVEL;
        Origin = kw.TOPLEFT;
        Threshold = 1;
        ExtraSamples = -1;
        SamplesPerPixel = 1;
        IsLittleEndian = true;
        ResolutionUnit = cyy.INCH;
        SampleFormat = NumberFormatKind.UINT;
        PageCount = 1;

        SubSampling[0] = 2;
        SubSampling[1] = 2;
        Centering = com.CENTERED;
    }
}


#endregion

#region Class Internal - Internal Class

internal sealed class ByteDataBlock
{
    #region Field
    // 字段

    private readonly byte[] header;

    private readonly byte[] payload;


    #endregion

    internal ByteDataBlock(byte[] headerBytes,byte[] payloadBytes)
    {
        header = headerBytes;
        payload = payloadBytes;
    }

    /// <summary>
    /// Writes the header, then the payload, then the payload length as one byte. Because the length
    /// is cast to byte, only its low eight bits are written, so a 300-byte payload writes 44;
    /// lengths up to 255 come through unchanged.
    /// </summary>
    internal void WriteTo(RecordWriter5 writer)
    {
        writer.dtei(header);
        writer.dtei(payload);
        writer.dtei((byte)payload.Length);
    }
}


#endregion

#region Class Internal - Internal Class

[ComVisible(false)]
internal sealed class DefaultStyleCollection : ElementCollectionBase<PointD2>
{

    #region Constructor
    // 构造函数
    public DefaultStyleCollection()
    {
    }
    #endregion
}


#endregion

/// <summary>
/// Checks the arguments of a transform call and sends it to the encrypt or decrypt method that
/// subclasses supply.
/// </summary>
internal abstract class BlockCipherTransform
{
    // Fields

    protected readonly IHashSource engine;

    protected bool isEncrypting;

    /// <summary>
    /// Stays null until it is set, and Transform refuses to run while it is null.
    /// </summary>
    protected mwg parameters;

    protected BlockCipherTransform(IHashSource cipherEngine)
    {
        engine = cipherEngine;
    }

    /// <summary>
    /// A name that formats to null never matches. Otherwise the formatted name is compared with a
    /// fixed name from the string table, using the two-argument akeo overload.
    /// </summary>
    protected static bool MatchesAlgorithm(string algorithmName)
    {
        string formatted = TypeNameFormatter2.akeo(algorithmName);
        return null != formatted && TypeNameFormatter2.akeo(StringTable2.Lookup( -2076897078 ),formatted);
    }
    // <summary>
    // Process input from inputBuffer to outputBuffer 
    // </summary>
    // <param name="inputBuffer">Input buffer</param>
    // <param name="inputOffset">The start offset to process in the input buffer</param>
    // <param name="inputCount">Number of bytes to process</param>
    // <param name="outputBuffer">Contains processed data when method returns</param>
    // <param name="outputOffset">The start offset of processed data in output buffer</param>
    // <exception cref="InvalidOperationException">the transform has not been initialized</exception>
    // <exception cref="ArgumentException">invalid inputCount</exception>
    // <exception cref="ArgumentNullException">null inputBuffer / outputBuffer</exception>
    public virtual int Transform(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
        // The checks run in a fixed order: parameters, then count, then each buffer, then ranges.
        // So an uninitialized transform reports InvalidOperationException even when the buffers
        // are null.
        if (null==parameters)
        {
            throw new System.InvalidOperationException(StringTable2.Lookup( -2077764815 ));
        }
        if (inputCount<0)
        {
            throw new System.ArgumentException(StringTable2.Lookup( -2077764784 ),StringTable2.Lookup( -2077764737 ));
        }
        if (null==inputBuffer)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup( -2077764748 ));
        }
        if (null==outputBuffer)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup( -2077764767 ));
        }
        // The output range is checked for inputCount bytes, so the output buffer must have room
        // from outputOffset for as many bytes as are read.
        ArgumentChecks.daag(inputBuffer,inputOffset,inputCount,StringTable2.Lookup( -2076846701 ));
        ArgumentChecks.daah(outputBuffer,outputOffset,inputCount,StringTable2.Lookup( -2076847580 ));
        // isEncrypting starts as false, so until a subclass sets it, every call goes to
        // DecryptBlock.
        if (isEncrypting)
        {
            return EncryptBlock(inputBuffer,inputOffset,inputCount,outputBuffer,outputOffset);
        }
        return DecryptBlock(inputBuffer,inputOffset,inputCount,outputBuffer,outputOffset);
    }

    protected abstract int EncryptBlock(byte[] inputBuffer,int inputOffset,int inputCount,byte[] outputBuffer,int outputOffset);
    protected abstract int DecryptBlock(byte[] inputBuffer,int inputOffset,int inputCount,byte[] outputBuffer,int outputOffset);
    public abstract void SetDirection(bool forEncryption,ICipherParameters cipherParameters);
}

#region Class Internal - Internal Class

internal sealed class ThemeNameProvider : TreeNode4
{
    public ThemeNameProvider()
    {
    }

    /// <summary>
    /// Always returns the same fixed string from the string table.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetDisplayText()
    {
        return StringTable2.Lookup( -2076355088 );
    }
}
#endregion

#region Class Internal - Internal Class

/// <summary>
/// Tracks a native window's scroll offset and edge flags. Every public read or write refreshes from
/// the window first, so results are never older than the call.
/// </summary>
internal sealed class ScrollPositionTracker : IPointProvider
{
    private readonly nint windowHandle;
    private readonly nint scrollContext;
    private CellBorders2 position;
    private CellBorders2 bounds;
    private bool hasScrolled;
    private int lastScrollX;
    private int lastScrollY;

    /// <summary>
    /// Logs a message through Logger.LogError when created. The handle and scroll context are
    /// fetched once here and reused for the tracker's whole life.
    /// </summary>
    public ScrollPositionTracker()
    {
        Logger.LogError(StringTable2.Lookup( -2077915537 ));

        position.SetMarked(true);
        bounds.SetMarked(true);
        windowHandle = NativeMethods4.dexr();
        scrollContext = HandleUtility.ayhi(windowHandle, HandleUtility.ayht(windowHandle));
    }

    public CellBorders2 GetOrigin()
    {
        UpdateState();
        return position;
    }

    /// <summary>
    /// Only index 0 has a point; any other index gets a default CellBorders2 after the refresh.
    /// </summary>
    public CellBorders2 GetPoint(int index)
    {
        UpdateState();
        if (0==index)
        {
            return position;
        }
        return default(CellBorders2);
    }

    public CellBorders2 GetBounds()
    {
        UpdateState();
        return bounds;
    }

    /// <summary>
    /// The coordinates are truncated toward zero, so 10.7 becomes 10. They are stored both as the
    /// position and as the last scroll values, so the next refresh only moves the position by the
    /// window's later change.
    /// </summary>
    public void SetOrigin(double x,double y)
    {
        UpdateState();
        using (NativeHandle guard = new NativeHandle(windowHandle))
        {
            hasScrolled = true;
            lastScrollX = (int)x;
            lastScrollY = (int)y;
            position.SetLeftEdge((int)x);
            position.SetTopEdge((int)y);
            HandleUtility.ayhi(windowHandle,IntPtr.Zero,scrollContext,0,0,0u,0u,(int)x,(int)y);
        }
    }

    /// <summary>
    /// Bounds always take the raw offsets read from the window. Position copies them until the
    /// first SetOrigin, then moves by the change since the last read. For example, with lastScrollX
    /// at 100, position left at 100 and a new left of 130, position becomes 130 and lastScrollX
    /// becomes 130.
    /// </summary>
    private void UpdateState()
    {
        bool flag;
        int state,left,top;
        nint context;
        NativeHandle guard = new NativeHandle(windowHandle);
        try
        {
            context = scrollContext;
            nint reservedHandle1,reservedHandle2;
            int reservedValue1,reservedValue2;
            HandleUtility.ayhi(windowHandle,context,out reservedHandle1,out reservedHandle2,out left,out top,out reservedValue1,out reservedValue2,out state);
            bounds.SetLeftEdge(left);
            bounds.SetTopEdge(top);
            if (!hasScrolled)
            {
                position.SetLeftEdge(left);
                position.SetTopEdge(top);
            }
            else
            {
                position.SetLeftEdge(position.LeftEdge() + (left - lastScrollX));
                position.SetTopEdge(position.TopEdge() + (top - lastScrollY));
                lastScrollX = left;
                lastScrollY = top;
            }
            // Each edge flag comes from one bit of the returned state: 256 left, 512 top, 1024
            // right, 8192 bottom, 16384 horizontal and 32768 vertical. Position and bounds get the
            // same value. Bits 2048 and 4096 are not read.
            position[BorderEdge.Left] = flag = (state & 256)!=0;
            bounds[BorderEdge.Left] = flag;
            position[BorderEdge.Top] = flag = (state & 512)!=0;
            bounds[BorderEdge.Top] = flag;
            position[BorderEdge.Right] = flag = (state & 1024)!=0;
            bounds[BorderEdge.Right] = flag;
            position[BorderEdge.Bottom] = flag = (state & 8192)!=0;
            bounds[BorderEdge.Bottom] = flag;
            position[BorderEdge.Horizontal] = flag = (state & 16384)!=0;
            bounds[BorderEdge.Horizontal] = flag;
            position[BorderEdge.Vertical] = flag = (state & 32768)!=0;
            bounds[BorderEdge.Vertical] = flag;
        }
        finally
        {
            // The guard is disposed in finally, so it is released even when the native call
            // throws.
            guard.Dispose();
        }
    }
}


#endregion

#region Class Internal - Internal Class

/// <summary>
/// Single shared table of default property values, keyed by number. The private constructor means
/// the static instance is the only one.
/// </summary>
internal sealed class DefaultPropertyTable : EmptyPropertyBag
{
    private DefaultPropertyTable()
    {
        // Keys 0 to 34 get values in order, except key 28, which gets no entry. Several keys
        // default to null, and two keys default to LanguageNotSet.
        ajlu(0,LanguageId.LanguageNotSet);
        ajlu(1,false);
        ajlu(2,0.0);
        ajlu(3,string.Empty);
        ajlu(4,CellMergeKind.None);
        ajlu(5,false);
        ajlu(6,false);
        ajlu(7,false);
        ajlu(8,new BorderFormat());
        ajlu(9,false);
        ajlu(10,LanguageId.LanguageNotSet);
        ajlu(11,false);
        ajlu(12,false);
        ajlu(13,true);
        ajlu(14,int.MinValue);
        ajlu(15,new BorderFormat());
        ajlu(16,StrikeKind.None);
        ajlu(17,new BorderFormat(1800));
        ajlu(18,ZenbeMex.Underline.None);
        ajlu(19,null);
        ajlu(20,new LineFormat());
        ajlu(21,null);
        ajlu(22,null);
        ajlu(23,null);
        ajlu(24,null);
        ajlu(25,null);
        ajlu(26,null);
        ajlu(27,null);
        ajlu(29,null);
        ajlu(30,false);
        ajlu(31,new LineFormat());
        ajlu(32,false);
        ajlu(33,false);
        ajlu(34,null);
    }

    #region Field
    // 字段

    private static readonly DefaultPropertyTable instance = new DefaultPropertyTable();
    #endregion

    /// <summary>
    /// Returns the same instance on every call; it is built once when the type is first used.
    /// </summary>
    internal static DefaultPropertyTable GetDefault()
    {
        return instance;
    }

}

#endregion

#region Class Internal - Internal Class

internal sealed partial class HeaderFooterManager : ISectionWriter
{
    /// <summary>
    /// Shared by all instance methods. The add and remove calls change it, and ProcessSections and
    /// the lookups read it.
    /// </summary>
    private IPageLayout layout = new IPageLayout();

    public HeaderFooterManager()
    {
    }

    #region Method
    // 方法
    public void AddHeaderFooters(PageLayout2 page,System.Collections.Generic.IEnumerable<ParagraphBoundsGroup> groups)
    {
        layout.aulw(page,groups);
    }

    public void RemoveHeaderFooters(PageLayout2 page,System.Collections.Generic.IEnumerable<ParagraphBoundsGroup> groups)
    {
        layout.aulx(page,groups);
    }

    /// <summary>
    /// First builds a request over the whole layout with the shape collector and tpf commands.
    /// Then, for each collection the layout yields, it builds a fresh ParseContext and attaches the
    /// listed commands in the order written. Moving a line changes their order.
    /// </summary>
    public void ProcessSections()
    {
        new pdg<IPageLayout>().WithValue(layout).WithCommand<ShapeCollector>().WithCommand<tpf>();
        foreach (ItemCollection2 items in layout.aulx())
        {
            ParseContext context = new ParseContext(items);
            IRequestBuilder<ParseContext> builder = new pdg<ParseContext>().WithValue(context);
            builder.WithCommand<pch>();
            builder.WithCommand<RegionSplitter>();
            builder.WithCommand<kjj>();
            builder.WithCommand<gwi>();
            builder.WithCommand<lpb>();
            builder.WithCommand<SeriesFilter>();
            builder.WithCommand<SimilarEntryFilter>();
            builder.WithCommand<syr>();
            builder.WithCommand<ItemFilterLayout>();
            builder.WithCommand<WeightedRunFilter>();
            builder.WithCommand<wkr>();
            builder.WithCommand<iej>();
            builder.WithCommand<RowCellNormalizer>();
            builder.WithCommand<OddRowBorderApplier>();
            builder.WithCommand<ayf>();
            builder.WithCommand<ListStyleFixer>();
        }
    }

    /// <summary>
    /// Throws away everything gathered so far. Later lookups see an empty layout until new header
    /// and footer parts are added.
    /// </summary>
    public void ResetSections()
    {
        layout = new IPageLayout();
    }

    /// <summary>
    /// Finds the group at the index, takes its first tag that the filter accepts for this
    /// paragraph, and maps that tag's kind. A missing group, no matching tag or an unmapped kind
    /// all return false.
    /// </summary>
    public bool TryGetHeaderFooter(int index,Paragraph2 paragraph,out ZenbeMex.HeaderFooterType type)
    {
        HeaderFooterFilter filter = new HeaderFooterFilter();
        filter.targetType = paragraph;
        GroupDescriptor group;
        if (layout.aulw(index,out group))
        {
            ILayoutItem item = System.Linq.Enumerable.FirstOrDefault<ILayoutItem>((System.Collections.Generic.IEnumerable<ILayoutItem>)group.GetTags(),new System.Func<ILayoutItem,bool>( filter.Matches ));
            if (null!=item)
            {
                return TryMapHeaderFooterType(item.cejl(),out type);
            }
        }
        // HeaderEven is only a placeholder out value when the method fails, so callers must check
        // the return value before using type.
        type = ZenbeMex.HeaderFooterType.HeaderEven;
        return false;
    }

    /// <summary>
    /// True as soon as any group in the layout matches the paragraph; an empty layout gives false.
    /// </summary>
    public bool HasHeaderFooter(Paragraph2 paragraph)
    {
        SectionFilter filter = new SectionFilter();
        filter.targetType = paragraph;
        return System.Linq.Enumerable.Any<GroupDescriptor>((System.Collections.Generic.IEnumerable<GroupDescriptor>)layout.aulw(),new System.Func<GroupDescriptor,bool>( filter.Matches ));
    }
    #endregion

    /// <summary>
    /// Each of the six header and footer kinds maps to the HeaderFooterType of the same name with
    /// true. Any other kind gives HeaderEven with false, which is why callers must check the flag.
    /// </summary>
    private static bool TryMapHeaderFooterType(LevelKind kind,out ZenbeMex.HeaderFooterType type)
    {
        Pair3<ZenbeMex.HeaderFooterType,bool> mapping;
        switch (kind)
        {
            case LevelKind.HeaderPrimary:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.HeaderPrimary,true);
            break;
            case LevelKind.FooterPrimary:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.FooterPrimary,true);
            break;
            case LevelKind.HeaderEven:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.HeaderEven,true);
            break;
            case LevelKind.FooterEven:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.FooterEven,true);
            break;
            case LevelKind.HeaderFirst:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.HeaderFirst,true);
            break;
            case LevelKind.FooterFirst:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.FooterFirst,true);
            break;
            default:
            mapping = new Pair3<ZenbeMex.HeaderFooterType,bool>(ZenbeMex.HeaderFooterType.HeaderEven,false);
            break;
        }
        Pair3<ZenbeMex.HeaderFooterType,bool> result = mapping;
        ZenbeMex.HeaderFooterType mappedType = result.ered;
        bool found = result.eree;
        type = mappedType;
        return found;
    }

    /// <summary>
    /// A null item gives false. Only primary and even kinds count here; the first-page kinds are
    /// not treated as header or footer by these checks.
    /// </summary>
    private static bool IsHeaderOrFooter(ILayoutItem item)
    {
        return null != item && (IsHeader(item.cejl()) || IsFooter(item.cejl()));
    }

    private static bool IsHeader(LevelKind kind)
    {
        return LevelKind.HeaderPrimary == kind || LevelKind.HeaderEven == kind;
    }

    private static bool IsFooter(LevelKind kind)
    {
        return LevelKind.FooterPrimary == kind || LevelKind.FooterEven == kind;
    }
    private sealed partial class HeaderFooterFilter
    {
        public Paragraph2 targetType;

        public HeaderFooterFilter()
        {
        }
    }
    private sealed partial class SectionFilter
    {
        public Paragraph2 targetType;

        public System.Func<ILayoutItem, bool> matchPredicate;

        public SectionFilter()
        {
        }
    }

}


#endregion

#region Class Internal - Internal Class

internal sealed class ShapeImageHelper
{
    private ZenbeMex.Drawing.Shape shape;

    public ShapeImageHelper()
    {
    }

    #region Method
    // 方法
    private void FitToTextBox()
    {
        // Runs only when property 446 is true. The insets and image size are then read as int and
        // double. The smaller dimension is shrunk so the box keeps the image's aspect ratio, and
        // the result is stored under 4131 and 4132.
        if ((bool)shape.fepd().GetValueOrDefault(446))
        {
            DrawingDefaults properties = shape.fepd();
            double width, height, widthScale, heightScale;
            int bottomInset = (int)properties.GetValueOrDefault(404);
            int leftInset = (int)properties.GetValueOrDefault(401);
            int rightInset = (int)properties.GetValueOrDefault(403);
            int topInset = (int)properties.GetValueOrDefault(402);
            double imageWidth = (double)properties.GetValueOrDefault(260);
            double imageHeight = (double)properties.GetValueOrDefault(261);
            width = shape.Width;
            height = shape.Height;
            widthScale = CalculateScaleFactor(width, imageWidth, leftInset, rightInset);
            heightScale = CalculateScaleFactor(height, imageHeight, topInset, bottomInset);
            // Example: a 200 by 100 shape with a 100 by 100 image and insets that sum to zero
            // gives widthScale 0.5 and heightScale 1.0. That is not greater, so width becomes 200
            // times 0.5, which is 100, and the result is 100 by 100.
            if (widthScale > heightScale)
            {
                height *= heightScale / widthScale;
            }
            else
            {
                width *= widthScale / heightScale;
            }
            properties.SetValue(4131, width);
            properties.SetValue(4132, height);
        }
    }

    private static double CalculateScaleFactor(double size,double targetSize,int firstInset,int secondInset)
    {
        // The two insets are converted and summed. When the sum is positive, the size is
        // reduced by it.
        double insets = NumberFormatter2.dehz( (double) firstInset ) + NumberFormatter2.dehz( (double) secondInset );
        if (insets>0d)
        {
            size -= insets;
        }
        // If the size is zero or negative after the insets, the scale stays 1, so a shape too
        // small for its insets is left unscaled. For example, size 120, insets summing to 20 and a
        // target of 50 give 50 / 100 = 0.5.
        double scale = 1d;
        if (size>0d)
        {
            scale = targetSize / size;
        }
        return scale;
    }

    /// <summary>
    /// A null array is skipped with no warning. Any exception from setting the bytes becomes a
    /// minor formatting-loss warning through the callback instead of being thrown.
    /// </summary>
    private static void SetImageBytes(ZenbeMex.Drawing.Shape target,byte[] imageBytes,ZenbeMex.IWarningCallback warningCallback)
    {
        try
        {
            if (null!=imageBytes)
            {
                target.ImageData.ImageBytes = imageBytes;
            }
        }
        catch (Exception exception)
        {
            // The message is built from a format string and a label from the string table plus the
            // exception's own message.
            string message = string.Format( StringTable2.Lookup( -2076691989 ),StringTable2.Lookup( -2076311985 ),exception.Message);
            WarningReporter2.Warn(warningCallback,ZenbeMex.WarningType.MinorFormattingLoss,ZenbeMex.WarningSource.DrawingML,message);
        }
    }
    #endregion
}
#endregion
