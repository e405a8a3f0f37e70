/*
 * Gathers several parts of an image and document library: a registry from PSD image formats to
 * loaders, a big-endian integer block, a reader for CMX path records, an RLE-compressing channel
 * writer, a base for PostScript text operators, a decoration color source, a settings singleton
 * and a CSS font-variant-position reader. Apart from the channel writer and its nested sinks,
 * these types do not call one another. Each one works through a base class, context or stream that
 * it is given. The only shared state is static: the loader table, the field factory table, the
 * settings instance and the value lookup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

#pragma warning disable

[Tag]
internal static class CodecRegistry3
{
    /// <summary>
    /// Filled once in the static constructor, keyed by the format each loader reports. After that
    /// it is only read.
    /// </summary>
    private static readonly Dictionary<PsdImageFormat, IImageLoader4> loaders;

    static CodecRegistry3()
    {
        loaders = new Dictionary<PsdImageFormat, IImageLoader4>();
        // Each reader is paired with the same twelve loader types, so the list ends up with 24
        // loaders.
        var datas = new IPsdCompressionReader[]
        {
            new PsdFormatProvider(),
            new RleCodec()
        };
        var lst = new List<IImageLoader4>();
        foreach (var d in datas)
        {
            lst.Add(new ColorMapFactory(d));
            lst.Add(new PaletteFactory2(d));
            lst.Add(new PaletteHandler(d));
            lst.Add(new ColorPaletteFactory3(d));
            lst.Add(new PaletteConverter3(d));
            lst.Add(new DefaultConverterFactory(d));
            lst.Add(new PaletteFactory3(d));
            lst.Add(new PathHandler(d));
            lst.Add(new PaletteConverterFactory(d));
            lst.Add(new ColorPaletteFactory4(d));
            lst.Add(new PaletteColorMapper(d));
            lst.Add(new ColorPaletteFactory2(d));
        }

        foreach (var v in lst)
        {
            // The indexer overwrites on a duplicate key. If loaders built from both readers report
            // the same format, the one built from RleCodec, added later, wins.
            loaders[v.CreatePage()] = v;
        }
    }

    public static IImageLoader4 GetHandler(PsdImageFormat format)
    {
        // An unregistered format throws a PsdImageException instead of returning null, so callers
        // never get a missing handler.
        if (loaders.ContainsKey(format))
        {
            return loaders[format];
        }

        throw new PsdImageException("Unknown PSD image resource.");
    }

    /// <summary>
    /// Looks up the handler and passes its arguments straight to the handler's Load, so an unknown
    /// format throws before the stream is touched.
    /// </summary>
    public static DecodedImage LoadBlock(PsdImageFormat format, StreamContainer stream, long offset, PsdHeader header, IColorPalette palette)
    {
        return GetHandler(format).Load(stream, offset, header, palette);
    }
}

/// <summary>
/// With OptIn serialization, only the field marked JsonProperty, the stored integer, goes into
/// JSON.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class IntegerBlock : KeyedStreamBlock
{
    [Newtonsoft.Json.JsonProperty]
    private int value;

    internal IntegerBlock(ClassIdentifier identifier, int initialValue) : base(identifier)
    {
        SetValue(initialValue);
    }

    [SpecialName]
    public override int GetSize()
    {
        // The same constant that WriteBody puts in the first four bytes of the body.
        return 1819242087;
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    [SpecialName]
    public override int GetAlignment()
    {
        // Adds four bytes to the length reported by the base class.
        return GetLength() + 4;
    }

    /// <summary>
    /// Writes eight bytes: the fixed constant, then the current value, each as a big-endian Int32.
    /// </summary>
    protected override void WriteBody(StreamContainer stream)
    {
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1819242087));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetValue()));
    }
}

internal sealed class CmxPathRecordReader : PositionedRecord
{
    /// <summary>
    /// Reads one record at the current stream position and adds either an ellipse or a path to the
    /// options. It adds nothing when the point count or the flag byte fails its check.
    /// </summary>
    public override void ApplyToTarget(NestedStreamContext context)
    {
        //7 bytes unknown.
        context.GetActiveStream().Seek(7, System.IO.SeekOrigin.Current);
        var size = context.GetActiveWriter().ReadInt32();
        // Records where this record ends, 24 bytes past the size read here. For example, a size of
        // 100 gives position 124.
        SetPosition(size + 24);

        //50 bytes unknown.
        context.GetActiveStream().Seek(50, System.IO.SeekOrigin.Current);

        var path = new CmxPathSpec();
        var left = context.GetActiveWriter().ReadFixedPertissa();
        var up = context.GetActiveWriter().ReadFixedPertissa();
        var right = context.GetActiveWriter().ReadFixedPertissa();
        var down = context.GetActiveWriter().ReadFixedPertissa();

        //1 byte unknown.
        context.GetActiveStream().Seek(1, System.IO.SeekOrigin.Current);

        // Together with the previous skip, these seeks pass 21 bytes before the type and point
        // count.
        context.GetActiveStream().Seek(16, System.IO.SeekOrigin.Current);

        context.GetActiveStream().Seek(4, System.IO.SeekOrigin.Current);

        var type = context.GetActiveWriter().ReadInt32();

        var points = context.GetActiveWriter().ReadInt32();

        // Any flag byte other than 1 means the shape is described by its bounds, not by a point
        // list.
        if (context.GetActiveWriter().ReadByte() != 1)
        {
            if (type == 32)
            {
                // Type 32 becomes an ellipse whose box is built from the bounds. For example, left
                // 10, up 20, right 50, down 60 gives a 40 by 40 box at (10, 20).
                context.GetOptions().AddEllipse(new CmxEllipseSpec()
                {
                    BoundingBox = new RectangleF(left, up, right - left, down - up)
                });

                return;
            }

            // Type 24 keeps the bounds read earlier. Any other type reads a second set of bounds
            // after a two-byte skip.
            if (type != 24)
            {
                //2 bytes unknown.
                context.GetActiveStream().Seek(2, System.IO.SeekOrigin.Current);

                //position data for rectangle.
                left = context.GetActiveWriter().ReadFixedPertissa();
                up = context.GetActiveWriter().ReadFixedPertissa();
                right = context.GetActiveWriter().ReadFixedPertissa();
                down = context.GetActiveWriter().ReadFixedPertissa();
            }

            // Builds a closed four-corner outline: a move to the top-left, then lines down the
            // left side, across the bottom and up to the top-right.
            path.Points = new[]
            {
                new CmxPathPointSpec()
                {
                    X = left,Y = up,IsClosedPath = true, JumpType = PathJumpTypes.MoveTo
                },
                new CmxPathPointSpec()
                {
                    X = left,Y = down,IsClosedPath = false,JumpType = PathJumpTypes.LineTo
                },
                new CmxPathPointSpec()
                {
                    X = right,Y = down,JumpType = PathJumpTypes.LineTo
                },
                new CmxPathPointSpec()
                {
                    X = right,Y = up,IsClosedPath = true,JumpType = PathJumpTypes.LineTo
                },
            };
        }
        else
        {
            // Drops the record when the point count times eight is larger than the record size.
            // For example, 20 points give 160, which is more than a size of 100.
            if (points * 8 > size)
            {
                return;
            }

            var pathPointList = new CmxPathPointSpec[points];
            path.Points = pathPointList;

            for (var i = 0; i < points; i++)
            {
                pathPointList[i] = new CmxPathPointSpec()
                {
                    X = context.GetActiveWriter().ReadFixedPertissa(),
                    Y = context.GetActiveWriter().ReadFixedPertissa()
                };
            }

            // The per-point flag bytes are optional. Without the marker byte 1, the method returns
            // before AddPath, so the coordinates just read are not added.
            if (context.GetActiveWriter().ReadByte() != 1)
            {
                return;
            }

            for (int i = 0; i < points; i++)
            {
                // Unpacks each flag byte: bit 0x08 closes the path, bits 0xC0 give the jump type,
                // and bits 0x30 give the Bezier order. For example, 0x48 is closed, with jump type
                // 1 and order 0.
                var b = context.GetActiveWriter().ReadByte();
                pathPointList[i].IsClosedPath = (b & 8) > 0;
                pathPointList[i].JumpType = (PathJumpTypes)((b & 192) >> 6);
                pathPointList[i].BezierOrder = (b & 48) >> 4;
            }
        }

        context.GetOptions().AddPath(path);
    }
}

internal sealed class PixelCacheStream : PsdChannelReader2
{
    /// <summary>
    /// One encoder per channel, created in OnStart.
    /// </summary>
    private RleEncoder[] encoders;
    /// <summary>
    /// Counts down the uncompressed bytes still to come. When it reaches exactly zero, the
    /// compressed output is written.
    /// </summary>
    private int remaining;
    private long offset;

    public PixelCacheStream(StreamContainer stream, long position, PsdHeader header, IBlockDecoder decoder) : base(stream, position, header, decoder)
    {
        // For example, a stride of 10, height 4 and 3 channels give 120 bytes.
        remaining = GetRowStride() * header.GetHeight() * header.GetChannels();
    }

    [SpecialName]
    public override long GetOffset()
    {
        return offset;
    }

    #region Implementation

    /// <summary>
    /// Each buffer is tried first as a byte array and then as a cached stream if the array
    /// allocation runs out of memory. If both fail, a PsdImageException is thrown. Any exception
    /// also disposes a sink already created, so neither out value leaks.
    /// </summary>
    internal static void CreateBuffers(int firstSize, int secondSize, out PixelCacheStream.BlockSink first, out PixelCacheStream.BlockSink second)
    {
        OutOfMemoryException firstError = null, secondError = null;
        second = null;
        first = null;

        try
        {
            try
            {
                first = new PixelCacheStream.ArraySink(new byte[firstSize]);
            }
            catch (OutOfMemoryException)
            {
            }

            if (first == null)
            {
                try
                {
                    first = new PixelCacheStream.StreamSink(Cache.CreateCachedStream(firstSize));
                }
                catch (OutOfMemoryException ex)
                {
                    firstError = ex;
                }

                if (first == null)
                    throw new PsdImageException("Cannot Create streamc container for storing image data.", firstError);
            }

            try
            {
                second = new PixelCacheStream.ArraySink(new byte[secondSize]);
            }
            catch (OutOfMemoryException)
            {
            }

            if (second == null)
            {
                try
                {
                    second = new PixelCacheStream.StreamSink(Cache.CreateCachedStream(secondSize));
                }
                catch (OutOfMemoryException ex)
                {
                    secondError = ex;
                }

                if (second == null)
                    throw new PsdImageException("Cannot Create streamc container for storing image data.", secondError);
            }
        }
        catch (Exception)
        {
            if (first != null)
                first.Dispose();
            if (second != null)
                second.Dispose();
            throw;
        }
    }

    protected override void OnStart()
    {
        // The counts buffer holds two bytes per row, or four when the header version is 2. For
        // example, 100 rows give 200 or 400 bytes.
        int dataSize = RleEncoder.DoubleProduct(GetRowStride(), GetFormat().GetHeight());
        int countsSize = GetFormat().GetHeight() * 2;
        if (GetFormat().Version == 2)
        {
            countsSize *= 2;
        }

        encoders = new RleEncoder[(int)GetFormat().GetChannels()];
        for (int channel = 0; channel < GetFormat().GetChannels(); channel++)
        {
            PixelCacheStream.BlockSink counts, data;
            CreateBuffers(countsSize, dataSize, out counts, out data);
            encoders[channel] = new RleEncoder(dataSize, GetRowStride(), GetFormat().GetHeight(), GetFormat().GetHeight(), data, counts, GetFormat().Version == 2);
        }
    }

    protected override void FlushBlock(int channel, long position, byte[] buffer, int count)
    {
        // The lock serializes encoding and the final write across channels that share one stream
        // container.
        lock (GetStreamContainer().SyncRoot)
        {
            encoders[channel].Encode(buffer, 0, count);
            remaining -= count;
            if (remaining != 0)
            {
                return;
            }

            // Writes the out-processor contents of every channel in channel order, then every
            // run-processor content, starting at the data offset. The position after that becomes
            // the offset reported by GetOffset.
            GetStreamContainer().Seek(GetDataOffset(), SeekOrigin.Begin);
            for (int i = 0; i < GetFormat().GetChannels(); i++)
            {
                ((PixelCacheStream.BlockSink)encoders[i].GetOutProcessor()).WriteContents(GetStreamContainer());
            }

            for (int i = 0; i < GetFormat().GetChannels(); i++)
            {
                ((PixelCacheStream.BlockSink)encoders[i].GetRunProcessor()).WriteContents(GetStreamContainer());
            }

            offset = GetStreamContainer().Position;
        }
    }

    protected override void OnEnd()
    {
        // Disposal errors are swallowed for each processor, so one failing sink does not stop the
        // rest from being released or base.OnEnd from running.
        for (int i = 0; i < GetFormat().GetChannels(); i++)
        {
            try
            {
                ((IDisposable)encoders[i].GetRunProcessor()).Dispose();
            }
            catch (Exception)
            {
            }

            try
            {
                ((IDisposable)encoders[i].GetOutProcessor()).Dispose();
            }
            catch (Exception)
            {
            }
        }

        base.OnEnd();
    }

    private sealed class StreamSink : PixelCacheStream.BlockSink
    {
        private readonly StreamContainer stream;
        /// <summary>
        /// Counts only the bytes written through ProcessBuffer, so WriteContents copies exactly
        /// that many from the start of the stream.
        /// </summary>
        private long written;

        public StreamSink(StreamContainer target)
        {
            stream = target;
        }

        public override void ProcessBuffer(byte[] buffer, int count)
        {
            stream.Write(buffer, 0, count);
            written += count;
        }

        public override void WriteContents(StreamContainer target)
        {
            stream.SeekBegin();
            stream.WriteTo(target, written);
        }

        protected override void ReleaseManagedResources()
        {
            stream.Dispose();
            base.ReleaseManagedResources();
        }
    }

    private sealed class ArraySink : PixelCacheStream.BlockSink
    {
        private readonly byte[] data;
        /// <summary>
        /// The next free index in the array. Writes are appended with no bounds check beyond
        /// BlockCopy's own, so the array must be big enough for all input.
        /// </summary>
        private int length;

        public ArraySink(byte[] storage)
        {
            data = storage;
        }

        public override void ProcessBuffer(byte[] buffer, int count)
        {
            Buffer.BlockCopy(buffer, 0, data, length, count);
            length += count;
        }

        public override void WriteContents(StreamContainer target)
        {
            target.Write(data, 0, length);
        }
    }

    internal abstract class BlockSink : DisposableObject, IBufferProcessor
    {
        public abstract void WriteContents(StreamContainer target);

        public abstract void ProcessBuffer(byte[] buffer, int count);
    }

    #endregion
}

internal abstract class TextOperatorBase
{
    /// <summary>
    /// Keyed by the integers -1, 1 and 3. Each key maps to one shared factory instance for all
    /// operators.
    /// </summary>
    private static readonly Dictionary<int, FieldFactory> fieldFactories = new Dictionary<int, FieldFactory>()
    {
        { -1, new ValueWalker() },
        { 1, new ItemProvider() },
        { 3, new NamedFieldFactory() }
    };

    private string text;

    protected readonly TransformMatrix transform;
    private readonly PostScriptContext context;
    private readonly FontSpec2 font;
    /// <summary>
    /// Set by ShowText before it dispatches, so subclasses can read the current mode through
    /// GetState.
    /// </summary>
    private int state;

    protected TextOperatorBase(PostScriptContext psContext)
    {
        context = psContext;
        font = psContext.PsState.Font;
        transform = GetFont().Matrix;
    }

    public string GetText()
    {
        return text;
    }

    /// <summary>
    /// Only the first non-null value is kept, after the graphics state's render properties are
    /// applied to it. Later calls are ignored.
    /// </summary>
    protected void SetText(string value)
    {
        if (text == null && value != null)
        {
            text = GetPsState().ApplyRenderProperties(value);
        }
    }

    public PostScriptContext GetContext()
    {
        return context;
    }

    public FontSpec2 GetFont()
    {
        return font;
    }

    protected GraphicsState5 GetPsState()
    {
        return GetContext().PsState;
    }

    protected int GetState()
    {
        return state;
    }

    private void SetState(int value)
    {
        state = value;
    }

    /// <summary>
    /// Lets the codec selected for the font type fill this operator. Afterwards the state's last
    /// point becomes the new start point.
    /// </summary>
    public void Apply()
    {
        var model = CodecRegistry2.GetCodec(GetFont().FontType_);
        model.Populate(this);
        var psState = GetPsState();
        psState.SetStartPoint(psState.GetLastPoint());
    }

    /// <summary>
    /// ScriptElement items go to the subclass's ShowText. All other items only move the current
    /// point by their measured size.
    /// </summary>
    public void ShowText(int mode, BoundedText item)
    {
        SetState(mode);
        if (item is ScriptElement)
        {
            ShowText(item);
            return;
        }

        AdvancePosition(mode, item);
    }

    protected abstract void ShowText(BoundedText item);

    /// <summary>
    /// By default, the item's right and bottom edges are used as its width and height.
    /// </summary>
    protected virtual SizeF MeasureText(int mode, BoundedText item)
    {
        var size = new SizeF(item.GetRight(), item.GetBottom());

        return size;
    }

    /// <summary>
    /// Moves the current point by the measured size, scaled by the absolute x and y scale of the
    /// font matrix. For example, a size of 10 by 2 with scales -3 and 1 moves by 30 and 2.
    /// </summary>
    private void AdvancePosition(int mode, BoundedText item)
    {
        var psState = GetPsState();
        var temp = psState.GetLastPoint().Value;
        var end = psState.GetStartPoint().Value;

        SizeF size = MeasureText(mode, item);
        var s = transform;
        var w = MatrixUtil.AbsValue(MatrixUtil.GetScaleX(s));
        var h = MatrixUtil.AbsValue(MatrixUtil.GetScaleY(s));
        psState.MoveTo(temp.X + size.Width * w, temp.Y + size.Height * h);
        var nextTemp = psState.GetEffectiveTransform();
        // The start point is reset only when it differs from the old last point and equals that
        // point mapped through the state's effective transform after the move.
        if (end != temp)
        {
            if (end == nextTemp.TransformPoint(temp))
            {
                psState.SetStartPoint(nextTemp.TransformPoint(temp));
            }
        }
    }
}

internal sealed partial class DecorationColorSource : StyleSourceBase
{
    /// <summary>
    /// Wraps the given source in a new instance on each call, with no caching.
    /// </summary>
    internal static DecorationColorSource Create(StyleSource source)
    {
        return new DecorationColorSource(source);
    }

    /// <summary>
    /// Returns the color of the decoration line from logical font attributes.
    /// </summary>
    /// <returns>Decoration line color.</returns>
    public System.Drawing.Color GetColor()
    {
        return GetColor(CssProperty.TextDecorationColor);
    }
}

/// <summary>
/// Kept as a replaceable static instance. Most of its work is passed to methods invoked through
/// Resources, with this instance as the first argument.
/// </summary>
internal sealed class Settings
{
    private string firstKey;

    private string secondKey;

    /// <summary>
    /// Starts at 4096. GetStatus reports True only when this value is 256, and ResetLimit puts it
    /// back to 4096.
    /// </summary>
    private int limit = 4096;

    private CacheMode cacheMode = CacheMode.Legacy;

    private string defaultFirstKey = "B499Zek1498shcuZqK++o7bYAoZxYNEkrmYpAnxbX9EBwd93k2c9WiES/e9UgeC9l";

    private string defaultSecondKey = "Cgyoayra9iXm6yZWfix32512wxwLoc9MbwbmWUXc6CUnPrJYtsFYUiEDlCKJnWBpIvyJ1wAGy59JBI5V";

    public Settings()
    {
        // Each new instance, including the one created by Reset, runs the resource-invoked
        // initializer.
        Initialize();
    }

    internal static Settings Instance = new Settings();

    public static Settings GetInstance()
    {
        return Instance;
    }

    private void Initialize()
    {
        object[] args = new object[] { this };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "KJkYE1,CW=", args);
    }

    internal bool Verify(string first, string second)
    {
        object[] args = new object[] { this, first, second };
        return (bool)Resources.GetInvoker().InvokeWithResult(Resources.OpenResource(), "1H%'I1,CW&", args);
    }

    private bool Check(BundleList bundles)
    {
        object[] args = new object[] { this, bundles };
        return (bool)Resources.GetInvoker().InvokeWithResult(Resources.OpenResource(), "DDj=/1,CW.", args);
    }

    internal static LicenseState2 GetStatus()
    {
        // A missing instance and any limit other than 256 both give False.
        var result = (Instance == null || Instance.limit != 256);
        return result ? LicenseState2.False : LicenseState2.True;
    }

    internal static void Reset()
    {
        // Replaces the shared instance, so references taken earlier from GetInstance keep pointing
        // to the old object.
        Instance = new Settings();
    }

    internal decimal GetThreshold()
    {
        object[] args = new object[] { this };
        return (decimal)Resources.GetInvoker().InvokeWithResult(Resources.OpenResource(), "bV_471,CU<", args);
    }

    internal decimal GetOffset()
    {
        object[] args = new object[] { this };
        return (decimal)Resources.GetInvoker().InvokeWithResult(Resources.OpenResource(), "Lc%\"H1,CUA", args);
    }

    internal void Submit()
    {
        // Nothing is reported until both key fields are set.
        if (firstKey == null || secondKey == null)
            return;

        var ilt = PerfCounters.GetInstance();
        // Both values are taken from the counters before the zero check. A pair of zeros skips
        // SendReport.
        var v = ilt.TakeDecimal();
        var n = ilt.TakeLong();

        if (v == 0 && n == 0)
            return;

        SendReport(v, n);
    }

    internal void SendReport(decimal amount, long count)
    {
        object[] args = new object[] { this, amount, count };
        Resources.GetInvoker().Invoke(Resources.OpenResource(), "9f4ab1,CU0", args);
    }

    internal static void ResetLimit()
    {
        Instance.limit = 4096;
    }
}

internal sealed class FontVariantPositionSetting : NamedValueReader
{
    #region Static Fields

    /// <summary>
    /// Maps three keywords to standard property values. It is built once and returned by GetLookup.
    /// </summary>
    private static Registry<ValueBase> lookup;
    #endregion

    #region Static Constructor

    static FontVariantPositionSetting()
    {
        lookup = new Registry<ValueBase>();
        lookup.Register("stroke", ValueCatalog.StandardProperties.Stroke);
        lookup.Register("direct", ValueCatalog.StandardProperties.Direct);
        lookup.Register("color", ValueCatalog.StandardProperties.Color);
    }
    #endregion

    #region Properties

    [SpecialName]
    public override string GetName()
    {
        return "99lYet1D,Hg==";
    }

    [SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.FontVariantPosition;
    }

    [SpecialName]
    public override bool IsEmptyAllowed()
    {
        // An empty value is accepted for this property.
        return true;
    }
    #endregion

    #region Methods

    public override ValueBase CreateRoot()
    {
        // The root value is the same one registered under "stroke".
        return ValueCatalog.StandardProperties.Stroke;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
    #endregion
}
