/*
 * Supports image and CAD export with a set of independent helpers. A page stream element fills its
 * buffer from an image callback and can attach a separate mask export. Transform2D values are
 * converted to and from GDI+ Matrix objects, hex strings and boxed value lists, and scale is
 * recovered from them. A TIFF writer unpacks YCbCr-subsampled blocks into per-row interleaved
 * pixel buffers. The remaining types hold export settings, copy style options, compute a zoom
 * ratio and carry CAD render-environment attributes.
 */
using SelneNo.ImageOptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using CadEntityAttribute = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute;
using CadObjectTypeName = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName;

/// <summary>
/// Page content element that writes the image bytes through a caller-supplied callback and can
/// carry a second SizedImageExport for a mask.
/// </summary>
internal sealed class PageStreamWriter : ElementBase {
    private readonly Size imageSize;
    private readonly Action<Stream> writeImageData;
    /// <summary>
    /// Null unless a mask writer was given and the context flag was clear at construction; every
    /// later mask step checks for null.
    /// </summary>
    private readonly SizedImageExport maskExport;
    internal PageStreamWriter(Size size, Action<Stream> writeData, Action<Stream> writeMask, RenderContext3 context) : base(context) {
        imageSize = size;
        writeImageData = writeData;
        // Both operands are evaluated because of the non-short-circuit &, but a mask is created
        // only when writeMask is non-null and the flag is not set.
        bool canWriteMask = !context.IsFlagSet();
        if (writeMask != null & canWriteMask) {
            maskExport = new SizedImageExport(size, writeMask, context);
        }
    }
    public override void WriteContent(IndexTableWriter writer) {
        // The image callback fills the stream from GetBuffer before base.WriteContent runs, and
        // the mask object is written only after this page's own content.
        writeImageData.Invoke(GetBuffer());
        base.WriteContent(writer);
        if (maskExport != null) {
            maskExport.WriteTo(writer);
        }
    }
    internal override FormatBase CreateState() {
        return new WrappedStreamHandler();
    }
    /// <summary>
    /// Writes two fixed key/value pairs, then width and height from imageSize, a key taken from the
    /// paint pattern, the constant 8, and finally the mask's object reference when a mask exists.
    /// </summary>
    internal override void WriteHeaderFields(IndexTableWriter writer) {
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522555805));
        writer.WriteEntry(StringTable.GetString(1522540648), StringTable.GetString(1522554322));
        writer.WriteEntry(StringTable.GetString(1522554305), imageSize.Width);
        writer.WriteEntry(StringTable.GetString(1522554292), imageSize.Height);
        writer.WriteEntry(StringTable.GetString(1522554286), string.Format(StringTable.GetString(1522540962), (object)PaintSource.GetPattern().GetKey()));
        writer.WriteEntry(StringTable.GetString(1522555118), 8);
        if (maskExport != null) {
            writer.WriteEntry(StringTable.GetString(1522553977), maskExport.GetObjectReference());
        }
    }
}
/// <summary>
/// Slice over a shared array: Skip and Take build new slices over the same items array instead of
/// copying elements.
/// </summary>
internal sealed class ArraySlice2<T> : ArraySlice<T> {
    private readonly T[] items;
    public ArraySlice2(T[] items, long offset, long length) : base(offset, length) {
        this.items = items;
    }
    [SpecialName]
    public override T[] GetElements() {
        return items;
    }
    [SpecialName]
    public override object GetBoxedValue() {
        // Array.SyncRoot returns the array itself, so callers that lock on this value lock on the
        // shared backing array.
        return items.SyncRoot;
    }
    /// <summary>
    /// Moves the start forward and shortens the length by the same count; for example, offset 10
    /// and length 5 with Skip(2) give offset 12 and length 3.
    /// </summary>
    public override ArraySlice<T> Skip(long count) {
        return new ArraySlice2<T>(items, Offset + count, Length - count);
    }
    /// <summary>
    /// Keeps the current offset and replaces the length with count; no bounds check is made here.
    /// </summary>
    public override ArraySlice<T> Take(long count) {
        return new ArraySlice2<T>(items, Offset, count);
    }
}
internal static partial class StringTable {
    /// <summary>
    /// Thread-safe cache from integer ids to resolved strings, shared by every caller in the
    /// process.
    /// </summary>
    private static ConcurrentDictionary<int, string> cache;
    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringTable() {
        cache = new ConcurrentDictionary<int, string>();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string GetString(int id) {
        string value;
        // A cache hit returns at once; a miss is resolved by DecodeString.
        if (cache.TryGetValue(id, out value)) {
            return value;
        }
        return DecodeString(id, true);
    }
}
internal sealed class ProcessingException4 : Exception {
    public ProcessingException4() {
    }
}
internal static class MatrixConverter {
    public static Matrix ToMatrix(Transform2D transform) {
        return CreateGdiMatrix(transform);
    }
    /// <summary>
    /// Builds a GDI+ Matrix in (m11, m12, m21, m22, dx, dy) order after replacing NaN or infinite
    /// components with 0.
    /// </summary>
    private static Matrix CreateGdiMatrix(Transform2D transform) {
        float scaleX = Sanitize(transform.ScaleX, 0f);
        float shearY = Sanitize(transform.ShearY, 0f);
        float shearX = Sanitize(transform.ShearX, 0f);
        float scaleY = Sanitize(transform.ScaleY, 0f);
        float offsetX = Sanitize(transform.OffsetX, 0f);
        float offsetY = Sanitize(transform.OffsetY, 0f);
        // If both entries of the X basis are zero, that axis would collapse, so scaleX is reset to
        // 1; for example, ScaleX = NaN and ShearY = 0 yields scaleX 1.
        if (scaleX == 0f && shearY == 0f) {
            scaleX = 1f;
        }
        // The same repair for the Y basis: shearX and scaleY both zero makes scaleY 1.
        if (shearX == 0f && scaleY == 0f) {
            scaleY = 1f;
        }
        return new Matrix(scaleX, shearY, shearX, scaleY, offsetX, offsetY);
    }
    private static float Sanitize(float value, float fallback) {
        if (float.IsInfinity(value) || float.IsNaN(value)) {
            value = fallback;
        }
        return value;
    }
    /// <summary>
    /// Matrix.Elements uses the same six-element order as the Transform2D constructor, so ToMatrix
    /// followed by FromMatrix keeps all finite values that ToMatrix did not repair.
    /// </summary>
    public static Transform2D FromMatrix(Matrix matrix) {
        float[] elements = matrix.Elements;
        return new Transform2D(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
    }
    /// <summary>
    /// Each component is written as the hex of its 4-byte float bit pattern, so the exact bits
    /// survive, including NaN payloads and negative zero.
    /// </summary>
    public static string ToHexString(Transform2D transform) {
        return string.Format(StringTable.GetString(1523015622), new object[]{GeneralUtils.BytesToHex(BitConverter.GetBytes(transform.ScaleX), 0, 4, true), GeneralUtils.BytesToHex(BitConverter.GetBytes(transform.ShearY), 0, 4, true), GeneralUtils.BytesToHex(BitConverter.GetBytes(transform.ShearX), 0, 4, true), GeneralUtils.BytesToHex(BitConverter.GetBytes(transform.ScaleY), 0, 4, true), GeneralUtils.BytesToHex(BitConverter.GetBytes(transform.OffsetX), 0, 4, true), GeneralUtils.BytesToHex(BitConverter.GetBytes(transform.OffsetY), 0, 4, true)});
    }
    public static string ToHexString(PointF point) {
        return string.Format(StringTable.GetString(1522543535), (object)GeneralUtils.BytesToHex(BitConverter.GetBytes(point.X), 0, 4, true), (object)GeneralUtils.BytesToHex(BitConverter.GetBytes(point.Y), 0, 4, true));
    }
    public static string ToHexString(float value) {
        return GeneralUtils.BytesToHex(BitConverter.GetBytes(value), 0, 4, true);
    }
    /// <summary>
    /// Doubles take 8 bytes, so this yields twice as many hex digits as the float overload.
    /// </summary>
    public static string ToHexString(double value) {
        return GeneralUtils.BytesToHex(BitConverter.GetBytes(value), 0, 8, true);
    }
}
internal sealed class DefaultOptionsHolder {
    public DefaultOptionsHolder() {
    }
}
internal sealed class EmptyDescriptor {
    public EmptyDescriptor() {
    }
}
[Label]
internal sealed partial class ExportSettingsContainer : ImageOptionsBase2 {
    /// <summary>
    /// Sub-option objects, each of which also exposes its own dictionary that is copied into this
    /// container's option store.
    /// </summary>
    private CompressedTextPayload layerOptions;
    private PropertyContainer2 blockOptions;
    private SettingsViewModel viewOptions;
    private ImageOptionsBase2 defaultOptions;
    private ImageOptionsBase2 customOptions;
    /// <summary>
    /// Reads four sub-dictionaries by key, and a missing key or a non-dictionary value throws;
    /// default options always come from embedded resource text, not from the passed dictionary.
    /// </summary>
    public ExportSettingsContainer(Dictionary<string, object> options) : base(options) {
        SetLayerOptions(new CompressedTextPayload((Dictionary<string, object>)options[StringTable.GetString(1522751855)]));
        SetBlockOptions(new PropertyContainer2((Dictionary<string, object>)options[StringTable.GetString(1522738360)]));
        SetViewOptions(new SettingsViewModel((Dictionary<string, object>)options[StringTable.GetString(1522738325)]));
        SetDefaultOptions(new OptionsWrapper(EmbeddedResources.ReadAllText(StringTable.GetString(1522751826))));
        SetCustomOptions(new CustomOptions((Dictionary<string, object>)options[StringTable.GetString(1522751796)]));
        RegisterChangeHandlers();
    }
    /// <summary>
    /// Creates empty sub-options plus custom options built from bounds, then copies each
    /// sub-dictionary into this object's own option store under its key.
    /// </summary>
    public ExportSettingsContainer(SelneNo.Rectangle bounds) {
        SetLayerOptions(new CompressedTextPayload());
        SetBlockOptions(new PropertyContainer2());
        SetViewOptions(new SettingsViewModel());
        SetDefaultOptions(new OptionsWrapper(EmbeddedResources.ReadAllText(StringTable.GetString(1522751826))));
        SetCustomOptions(new CustomOptions(bounds));
        SetOption(StringTable.GetString(1522751855), GetLayerOptions().GetOptionsDictionary());
        SetOption(StringTable.GetString(1522738360), GetBlockOptions().GetOptionsDictionary());
        SetOption(StringTable.GetString(1522738325), GetViewOptions().GetOptionsDictionary());
        SetOption(StringTable.GetString(1522751781), GetDefaultOptions().GetOptionsDictionary());
        SetOption(StringTable.GetString(1522751796), GetCustomOptions().GetOptionsDictionary());
        RegisterChangeHandlers();
    }
    /// <summary>
    /// Builds a new dictionary on every call, nesting the five sub-option dictionaries and adding
    /// the flag and numeric options.
    /// </summary>
    internal override Dictionary<string, object> GetOptionsDictionary() {
        return new Dictionary<string, object>(){{ StringTable.GetString(1522751855), (object)GetLayerOptions().GetOptionsDictionary() }, { StringTable.GetString(1522738360), (object)GetBlockOptions().GetOptionsDictionary() }, { StringTable.GetString(1522738325), (object)GetViewOptions().GetOptionsDictionary() }, { StringTable.GetString(1522751781), (object)GetDefaultOptions().GetOptionsDictionary() }, { StringTable.GetString(1522751796), (object)GetCustomOptions().GetOptionsDictionary() }, { StringTable.GetString(1522739018), (object)GetFlagOption() }, { StringTable.GetString(1522739034), (object)GetNumericOption() }};
    }
    public CompressedTextPayload GetLayerOptions() {
        return layerOptions;
    }
    private void SetLayerOptions(CompressedTextPayload value) {
        layerOptions = value;
    }
    public PropertyContainer2 GetBlockOptions() {
        return blockOptions;
    }
    private void SetBlockOptions(PropertyContainer2 value) {
        blockOptions = value;
    }
    public SettingsViewModel GetViewOptions() {
        return viewOptions;
    }
    private void SetViewOptions(SettingsViewModel value) {
        viewOptions = value;
    }
    public ImageOptionsBase2 GetDefaultOptions() {
        return defaultOptions;
    }
    private void SetDefaultOptions(ImageOptionsBase2 value) {
        defaultOptions = value;
    }
    /// <summary>
    /// Stored directly in the option store under the same key that GetOptionsDictionary reads back.
    /// </summary>
    public void SetFlagOption(bool value) {
        SetOption(StringTable.GetString(1522739018), (object)value);
    }
    public void SetNumericOption(int value) {
        SetOption(StringTable.GetString(1522739034), (object)value);
    }
    public ImageOptionsBase2 GetCustomOptions() {
        return customOptions;
    }
    private void SetCustomOptions(ImageOptionsBase2 value) {
        customOptions = value;
    }
    /// <summary>
    /// Subscribes OnSourceChanged to every sub-option; both constructors call it last because the
    /// sub-option fields are null before their setters run.
    /// </summary>
    private void RegisterChangeHandlers() {
        GetLayerOptions().AddHandler(OnSourceChanged);
        GetBlockOptions().AddHandler(OnSourceChanged);
        GetViewOptions().AddHandler(OnSourceChanged);
        GetDefaultOptions().AddHandler(OnSourceChanged);
        GetCustomOptions().AddHandler(OnSourceChanged);
    }
}
internal static class AffineMatrixUtils {
    public static PointF TransformPoint(Transform2D matrix, float x, float y) {
        return matrix.TransformPoint(new PointF(x, y));
    }
    [MethodMarker]
    public static PointF TransformVector(Transform2D matrix, float x, float y) {
        return StripTranslation(matrix).TransformPoint(new PointF(x, y));
    }
    [MethodMarker]
    public static Transform2D StripTranslation(Transform2D matrix) {
        return new Transform2D(matrix.ScaleX, matrix.ShearY, matrix.ShearX, matrix.ScaleY, 0f, 0f);
    }
    /// <summary>
    /// Boxes the six components in constructor order, the same index order that FromValueList and
    /// WriteToValueList use.
    /// </summary>
    public static ObjectArrayList ToValueList(Transform2D matrix) {
        return new ObjectArrayList(new object[]{matrix.ScaleX, matrix.ShearY, matrix.ShearX, matrix.ScaleY, matrix.OffsetX, matrix.OffsetY});
    }
    /// <summary>
    /// Convert.ToSingle accepts any convertible boxed number, so a list holding doubles or ints
    /// also works; fewer than six entries throws.
    /// </summary>
    public static Transform2D FromValueList(ObjectArrayList values) {
        return new Transform2D(Convert.ToSingle(values[0]), Convert.ToSingle(values[1]), Convert.ToSingle(values[2]), Convert.ToSingle(values[3]), Convert.ToSingle(values[4]), Convert.ToSingle(values[5]));
    }
    public static void WriteToValueList(ObjectArrayList values, Transform2D matrix) {
        values[0] = (object)matrix.ScaleX;
        values[1] = (object)matrix.ShearY;
        values[2] = (object)matrix.ShearX;
        values[3] = (object)matrix.ScaleY;
        values[4] = (object)matrix.OffsetX;
        values[5] = (object)matrix.OffsetY;
    }
    public static Transform2D CreateTranslation(float dx, float dy) {
        return new Transform2D(1f, 0f, 0f, 1f, dx, dy);
    }
    public static Transform2D CreateScale(float sx, float sy) {
        return new Transform2D(sx, 0f, 0f, sy, 0f, 0f);
    }
    /// <summary>
    /// Converts degrees to radians and fills (cos, sin, -sin, cos); for 90 degrees this is about
    /// (0, 1, -1, 0), with cos giving a tiny float rather than exact zero.
    /// </summary>
    public static Transform2D CreateRotation(float degrees) {
        double radians = 3.141592653589793 * degrees / 180d;
        return new Transform2D((float)Math.Cos(radians), (float)Math.Sin(radians), -(float)Math.Sin(radians), (float)Math.Cos(radians), 0f, 0f);
    }
    [MethodMarker]
    public static float AbsoluteValue(float value) {
        return Math.Abs(value);
    }
    [MethodMarker]
    public static float GetScaleX(Transform2D matrix) {
        return GetScale(matrix, StringTable.GetString(1523047358));
    }
    [MethodMarker]
    public static float GetScaleY(Transform2D matrix) {
        return GetScale(matrix, StringTable.GetString(1522989671));
    }
    /// <summary>
    /// Any axis string that differs from the X key is treated as Y.
    /// </summary>
    private static float GetScale(Transform2D matrix, string axis) {
        bool isX = axis == StringTable.GetString(1523047358);
        float scale = isX ? matrix.ScaleX : matrix.ScaleY;
        // Falls back through ScaleY/ScaleX, then the shears, whenever a value is at most
        // float.Epsilon (that is, 0 or ±Epsilon); for the 90-degree rotation (0, 1, -1, 0), X
        // gives ScaleX 0, ScaleY 0, then ShearX -1, and the sign is kept.
        if (AbsoluteValue(scale) <= float.Epsilon) {
            scale = isX ? matrix.ScaleY : matrix.ScaleX;
            if (AbsoluteValue(scale) <= float.Epsilon) {
                scale = isX ? matrix.ShearX : matrix.ShearY;
                if (AbsoluteValue(scale) <= float.Epsilon) {
                    scale = isX ? matrix.ShearY : matrix.ShearX;
                    if (AbsoluteValue(scale) <= float.Epsilon) {
                        // All four components are effectively zero, so 1 is returned to avoid a
                        // zero scale.
                        scale = 1f;
                    }
                }
            }
        }
        return scale;
    }
}
/// <summary>
/// TIFF writer that sizes and unpacks data laid out as subsampled YCbCr blocks when subsampling is
/// used, and as plain packed pixels otherwise.
/// </summary>
internal sealed class TiffTileWriter : TiffSubsampledWriter, IChunkedStream {
    public TiffTileWriter(TiffOptions options, int width, int height) : base(options, width, height, TiffPhotometricValidator.IsYcbcrWithoutJpeg(options)) {
    }
    [SpecialName]
    public int GetChunkCount() {
        if (!GetUseSubsampling()) {
            return LineSizeCalculator.BitsToBytes(GetBitsPerPixel());
        }
        return subsampleHorizontal * subsampleVertical * (1 + compressionCode) + 2;
    }
    [SpecialName]
    public long GetTotalLength() {
        // Byte size of the whole source image, computed through GetOffset.
        return GetOffset(sourceWidth, sourceHeight);
    }
    /// <summary>
    /// Expands one block row at a time into the component buffer; the same buffer is yielded for
    /// every row and overwritten by the next one, so each row must be consumed before the iteration
    /// advances.
    /// </summary>
    public IEnumerable<byte[]> ReadChunks(byte[] data, int offset, int length) {
        // Without subsampling the input array is returned as is, before any range or length
        // checks.
        if (subsampleVertical * subsampleHorizontal == 1) {
            yield return data;
            yield break;
        }
        if (offset < 0 || offset + length > data.Length) {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522933082), StringTable.GetString(1522696835));
        }
        // Bytes in one row of blocks; the input length must be a whole multiple of it.
        int rowLength = (int)GetOffset(sourceWidth, subsampleVertical);
        if (length % rowLength != 0) {
            throw new ArgumentException(StringTable.GetString(1522755231), StringTable.GetString(1522933082));
        }
        int extraChannels = compressionCode;
        int componentCount = 3 + extraChannels;
        int blockWidth = subsampleHorizontal;
        int blockHeight = subsampleVertical;
        int lumaCount = blockWidth * blockHeight;
        byte[] components = GetComponentBuffer(componentCount);
        int cbIndex = lumaCount;
        int crIndex = cbIndex + 1;
        // The pixel loop advances offset by lumaCount, so adding blockTail skips the Cb, Cr and
        // extra-channel bytes to reach the next block's first luma sample.
        int blockTail = extraChannels * lumaCount + 2;
        int rowCount = length / rowLength;
        for (int row = 0; row < rowCount; row++) {
            for (int block = 0; block < blockCountX; block++) {
                // Chroma is read relative to the block start before offset moves: block layout is
                // luma[lumaCount], Cb, Cr, then each extra channel's lumaCount samples.
                byte cb = data[offset + cbIndex];
                byte cr = data[offset + crIndex];
                for (int y = 0; y < blockHeight; y++) {
                    for (int x = 0; x < blockWidth; x++) {
                        int column = blockWidth * block + x;
                        // Row-major pixel index times componentCount; for 3 components,
                        // sourceWidth 4, block 1, blockWidth 2, x 0 and y 1, column is 2 and
                        // target is 3*(2+4) = 18.
                        int target = componentCount * (column + sourceWidth * y);
                        components[target] = data[offset];
                        components[target + 1] = cb;
                        components[target + 2] = cr;
                        for (int channel = 0; channel < extraChannels; channel++) {
                            // Because offset grows with each pixel, this reads the matching sample
                            // from the extra channel's lumaCount-sized run after the Cb and Cr
                            // bytes.
                            components[target + 3 + channel] = data[offset + (channel + 1) * lumaCount + 2];
                        }
                        offset++;
                    }
                }
                offset += blockTail;
            }
            yield return components;
        }
    }
    /// <summary>
    /// Byte size of a width-by-height region; with subsampling both sizes must be multiples of the
    /// block size, so 8x4 with 2x2 blocks and 6-byte chunks gives 4*2*6 = 48.
    /// </summary>
    public long GetOffset(int width, int height) {
        if (!GetUseSubsampling()) {
            return LineSizeCalculator.BitsToBytes(width * GetBitsPerPixel()) * height;
        }
        if (width % subsampleHorizontal != 0 || height % subsampleVertical != 0) {
            throw new ArgumentException(StringTable.GetString(1522753893));
        }
        int blocksX = width / subsampleHorizontal;
        int blocksY = height / subsampleVertical;
        return (long)blocksX * blocksY * GetChunkCount();
    }
    /// <summary>
    /// Turns a length into whole rows using rowStride, with integer division dropping a partial
    /// row, then sizes those rows with GetOffset.
    /// </summary>
    public long GetOffsetOf(int length) {
        if (!GetUseSubsampling()) {
            return length;
        }
        int rows = length / rowStride;
        return GetOffset(sourceWidth, rows);
    }
    /// <summary>
    /// Reuses the buffer while the needed size (sourceWidth times block height times components) is
    /// unchanged, and allocates a new one only when it differs.
    /// </summary>
    private byte[] GetComponentBuffer(int componentCount) {
        int size = sourceWidth * subsampleVertical * componentCount;
        if (buffer != null && buffer.Length == size) {
            return buffer;
        }
        return buffer = new byte[size];
    }
}
[Label]
internal sealed class OptionsCopier {
    public OptionsCopier() {
    }
    public static void CopyOptions(IColorStyled source, ColorResourceBlock target) {
        target.FillColor = source.GetColor();
    }
    /// <summary>
    /// The frame size is always 4096, whatever the source holds; offset limits are copied only when
    /// the target has offset settings.
    /// </summary>
    public static void CopyOptions(IStyledObject source, GradientOverlayOptions target) {
        target.SetAngle(source.GetWeight());
        target.FillColor = source.GetColor();
        target.SetColorStops(source.GetSwatches());
        target.SetOpacityStops(source.GetLayers());
        target.Reversed = source.GetFlag3();
        target.Dithered = source.GetFlag2();
        target.Aligned = source.GetFlag1();
        target.SetFrameSize(4096d);
        target.SetIntensity(source.GetIndex());
        if (target.GetOffsetSettings() != null) {
            target.GetOffsetSettings().Minimum = source.GetMinSize();
            target.GetOffsetSettings().Maximum = source.GetMaxSize();
        }
    }
    /// <summary>
    /// Copies scale, offset point, texts and enabled state, then upserts the source itself into the
    /// record table.
    /// </summary>
    public static void CopyOptions(IPictureSettings source, LabelRecord target, RecordTable records) {
        target.SetScalePercent(source.GetScale());
        target.SetOffsetPoint(new SelneNo.Point(source.GetMinWidth(), source.GetMaxWidth()));
        target.SetSecondText(EnsureTerminated(source.GetCaption()));
        target.SetFirstText(EnsureTerminated(source.GetLabel()));
        target.SetFlagA(source.GetEnabled());
        records.UpsertRecord(source);
    }
    /// <summary>
    /// Returns the StringTable terminator alone for empty text, and appends it unless the last
    /// character is already '\0'.
    /// </summary>
    private static string EnsureTerminated(string text) {
        if (text.Length <= 0) {
            return StringTable.GetString(1523033245);
        }
        int last = text.Length - 1;
        if (text[last] != 0) {
            text += StringTable.GetString(1523033245);
        }
        return text;
    }
}
internal sealed class ZoomState {
    private int numerator;
    private int denominator;
    public ZoomState() {
        SetDefaults();
    }
    public int GetNumerator() {
        return numerator;
    }
    public void SetNumerator(int value) {
        numerator = value;
    }
    public int GetDenominator() {
        return denominator;
    }
    public void SetDenominator(int value) {
        denominator = value;
    }
    /// <summary>
    /// Numerator 1 and denominator 0 are the defaults, so a fresh instance scales to 0.
    /// </summary>
    public ZoomState SetDefaults() {
        SetDenominator(0);
        SetNumerator(1);
        return this;
    }
    /// <summary>
    /// A denominator of 0 or 1 returns 0, which also avoids dividing by zero; otherwise 3/6 gives
    /// 510*3/6 = 255 in integer arithmetic.
    /// </summary>
    public int ComputeScaledValue() {
        if (GetDenominator() <= 1) {
            return 0;
        }
        return 510*GetNumerator()/GetDenominator();
    }
}
[Label]
internal sealed class ContextWrapper2 {
    private ArgbColor wrapped;
    public ContextWrapper2(ArgbColor value) {
        SetWrapped(value);
    }
    public ArgbColor GetWrapped() {
        return wrapped;
    }
    private void SetWrapped(ArgbColor value) {
        wrapped = value;
    }
}
[Label]
internal sealed partial class CadRenderEnvironmentObject : CadEntity8 {
    /// <summary>
    /// Sets the object type, then creates six attribute entries; four come from CadAttributeFactory
    /// bound to this object under one shared key, and the two Cad290 flags are built directly.
    /// </summary>
    public CadRenderEnvironmentObject() {
        SetObjectType(CadObjectTypeName.RAPIDRTRENDERENVIRONMENT);
        entityHandle = (CadInt32EntityProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad090, (CadDocumentBase)this, StringTable.GetString(1522673462));
        flags = new CadBoolEntry(CadEntityAttribute.Cad290);
        lineTypeName = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad001, (CadDocumentBase)this, StringTable.GetString(1522673462));
        extraData = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad040, (CadDocumentBase)this, StringTable.GetString(1522673462));
        secondaryFlags = new CadBoolEntry(CadEntityAttribute.Cad290);
        transparency = (CadBoolEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad340, (CadDocumentBase)this, StringTable.GetString(1522673462));
    }
    public CadInt32EntityProperty GetEntityHandle() {
        return entityHandle;
    }
    public void SetEntityHandle(CadInt32EntityProperty value) {
        entityHandle = value;
    }
    public CadBoolEntry GetFlagsValue() {
        return flags;
    }
    public void SetFlagsValue(CadBoolEntry value) {
        flags = value;
    }
    public CadStringEntry GetLineTypeName() {
        return lineTypeName;
    }
    public void SetLineTypeName(CadStringEntry value) {
        lineTypeName = value;
    }
    public CadDoubleProperty GetExtraDataValue() {
        return extraData;
    }
    public void SetExtraDataValue(CadDoubleProperty value) {
        extraData = value;
    }
    public CadBoolEntry GetSecondaryFlags() {
        return secondaryFlags;
    }
    public void SetSecondaryFlags(CadBoolEntry value) {
        secondaryFlags = value;
    }
    public CadBoolEntry GetTransparencyValue() {
        return transparency;
    }
    public void SetTransparencyValue(CadBoolEntry value) {
        transparency = value;
    }
    /// <summary>
    /// Double dispatch: the visitor gets this object through its VisitEntity38 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor) {
        visitor.VisitEntity38(this);
    }
}
