/*
 * Holds four separate types. One is an abstract loader base that holds its parent image only
 * through a weak reference. Another turns row-wise delta-coded Lab bytes into packed colors,
 * keeping running sums between calls. A third is a set of path operators that pop operands, extend
 * the current path relative to its last point and then discard operands down to the marker. The
 * last is an abstract serializable resource with an executable flag and an access mode.
 */
using SelneNo;
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class RasterImageLoaderBase : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private TypedWeakReference<RasterImage> parentImage;
    private readonly bool isRawDataAvailable;
    private readonly RawDataSettings rawDataSettings;

    public abstract void LoadPartialArgb32Pixels(Rectangle sourceRect, IPartialArgb32PixelLoader loader);

    public abstract void LoadRawData(Rectangle sourceRect, RawDataSettings rectangleSettings, IPartialRawDataLoader loader);

    public virtual bool IsRawDataAvailable => isRawDataAvailable;

    public virtual RawDataSettings RawDataSettings => rawDataSettings;

    /// <summary>
    /// The getter returns null when no image was assigned or the image has been collected. The
    /// setter wraps any value, null included, in a new weak reference.
    /// </summary>
    [JsonProperty]
    public virtual RasterImage ParentImage
    {
        get => parentImage?.Target;
        set => parentImage = new TypedWeakReference<RasterImage>(value);
    }
}

/// <summary>
/// Each channel byte is added to that channel's previous value modulo 256, and the sums restart at
/// 0 on every row.
/// </summary>
internal sealed class DeltaRgbDecoder : LabColorConverter2
{
    private byte redDiff;
    private byte greenDiff;
    private byte blueDiff;

    protected override void CopyPixels(object target, ref int targetIndex, byte[] source, int sourceIndex, int length, int count)
    {
        int i;
        int rd = redDiff;
        byte gd = greenDiff, bd = blueDiff;
        int[] h1 = (int[])target;

        for (i = 0; i < count; ++i)
        {
            byte b;
            sbyte[] e;
            int g;

            // For example, a running value of 250 plus a source byte of 10 wraps to 4. The first
            // channel is then scaled from 0..255 to 0..100 with rounding, so 255 gives 100 and 128
            // gives 50.
            rd = (byte)(source[sourceIndex] + rd);
            b = (byte)(0.5 + 100d * rd / 255.0);
            gd = (byte)(source[sourceIndex + 1] + gd);
            bd = (byte)(source[sourceIndex + 2] + bd);

            e = new sbyte[3];
            // BlockCopy reinterprets the bytes as signed, so a channel value of 200 reaches
            // LabToRgb as -56.
            Buffer.BlockCopy(new byte[] { b, gd, bd }, 0, e, 0, 3);

            g = LabToRgb(e[0], e[1], e[2]);
            h1[targetIndex++] = g;
            sourceIndex += bytesPerPixel;
        }

        // The sums are stored back so that a later call on the same row continues from the last
        // pixel.
        redDiff = (byte)rd;
        greenDiff = gd;
        blueDiff = bd;
    }

    protected override void OnNewRow()
    {
        redDiff = greenDiff = blueDiff = 0;
    }

    /// <summary>
    /// Advances the sums across columnsCount pixels without writing output, so a later CopyPixels
    /// on this row starts from the right values.
    /// </summary>
    protected override void OnPixelRun(byte[] source, int index, int rowIndex, int columnsCount)
    {
        int rd = redDiff, gd = greenDiff, bd = blueDiff;

        for (var i = 0; i < columnsCount; i++)
        {
            rd = (byte)(source[index] + rd);
            gd = (byte)(source[index + 1] + gd);
            bd = (byte)(source[index + 2] + bd);

            index += bytesPerPixel;
        }

        redDiff = (byte)rd;
        greenDiff = (byte)gd;
        blueDiff = (byte)bd;
    }
}

internal sealed class GraphicsPathWriter : OperationBase
{
    public void SetFillModeAlternate()
    {
        // Fills the current path using the alternate (even-odd) rule.
        GetPsState().FillCurrentPath(System.Drawing.Drawing2D.FillMode.Alternate);
        GetOperands().DiscardUntilMarker();
    }

    public void SetFillModeWinding()
    {
        // Closes the current path.
        GetPsState().ClosePath();
        GetOperands().DiscardUntilMarker();
    }

    public void MoveXBy()
    {
        var a = GetOperands().PopFloat();
        var b = 0f;
        RelativeLineTo(a, b);
    }

    public void MoveYBy()
    {
        var a = 0f;
        var b = GetOperands().PopFloat();
        RelativeLineTo(a, b);
    }

    /// <summary>
    /// Operands pop top first, so the earlier-pushed value is the x offset: pushing 10 then 20
    /// draws a line by (10, 20).
    /// </summary>
    public void MoveBy()
    {
        var operands = GetOperands();
        var a = operands.PopFloat();
        var b = operands.PopFloat();
        RelativeLineTo(b, a);
    }

    /// <summary>
    /// Requires the path to have a last point.
    /// </summary>
    private void RelativeLineTo(float a, float b)
    {
        var pen = GetPsState();
        var optPt = pen.GetLastPoint();

        var previous = optPt.Value;

        pen.LineTo(previous.X + a, previous.Y + b);
        GetOperands().DiscardUntilMarker();
    }

    /// <summary>
    /// Takes four operands: the first control point moves only horizontally and the end point only
    /// vertically, and TransformY does the reverse.
    /// </summary>
    public void TransformX()
    {
        var operands = GetOperands();
        var a = operands.PopFloat();
        var b = operands.PopFloat();
        var c = operands.PopFloat();
        var d = operands.PopFloat();
        RelativeCurveTo(d, 0, c, b, 0, a);
    }

    public void TransformY()
    {
        var operands = GetOperands();
        var a = operands.PopFloat();
        var b = operands.PopFloat();
        var c = operands.PopFloat();
        var d = operands.PopFloat();
        RelativeCurveTo(0, d, c, b, a, 0);
    }

    /// <summary>
    /// Pushed values 1..6 pop as 6..1 and reach RelativeCurveTo in push order.
    /// </summary>
    public void TransformAll()
    {
        var operands = GetOperands();
        var a = operands.PopFloat();
        var b = operands.PopFloat();
        var c = operands.PopFloat();
        var g = operands.PopFloat();
        var l = operands.PopFloat();
        var m = operands.PopFloat();
        RelativeCurveTo(m, l, g, c, b, a);
    }

    /// <summary>
    /// Each point is relative to the one before it. Starting from (0,0) with 1..6, the control
    /// points are (1,2) and (4,6) and the curve ends at (9,12).
    /// </summary>
    private void RelativeCurveTo(float a, float b, float c, float g, float l, float m)
    {
        var pen = GetPsState();
        var optPt = pen.GetLastPoint();

        var previous = optPt.Value;

        var o = previous.X;
        var p = previous.Y;
        pen.CurveTo(o + a, p + b, o + a + c, p + b + g, o + a + c + l, p + b + g + m);
        GetOperands().DiscardUntilMarker();
    }

    public void OffsetXBy()
    {
        var a = GetOperands().PopFloat();
        var b = 0f;
        RelativeMoveTo(a, b);
    }

    public void OffsetYBy()
    {
        var a = 0f;
        var b = GetOperands().PopFloat();
        RelativeMoveTo(a, b);
    }

    public void OffsetBy()
    {
        var operands = GetOperands();
        var a = operands.PopFloat();
        var b = operands.PopFloat();
        RelativeMoveTo(b, a);
    }

    /// <summary>
    /// Starts a new subpath at the last point plus the offset; the Offset operators pop their
    /// operands the same way as the line operators.
    /// </summary>
    private void RelativeMoveTo(float a, float b)
    {
        var pen = GetPsState();
        var optPt = pen.GetLastPoint();

        var previous = optPt.Value;

        pen.MoveTo(previous.X + a, previous.Y + b);
        GetOperands().DiscardUntilMarker();
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal abstract class ExecutableResource : BaseValue
{
    private bool isExecutable;
    private AccessMode accessMode;

    /// <summary>
    /// As the JSON constructor it also runs during deserialization, where isExecutable is bound by
    /// name. AccessMode starts as BinaryJsonWithChunks until a serialized value replaces it.
    /// </summary>
    [JsonConstructor]
    protected ExecutableResource(bool isExecutable = false)
    {
        AccessMode = AccessMode.BinaryJsonWithChunks;
        IsExecutable = isExecutable;
    }

    [JsonProperty]
    public bool IsExecutable { get => isExecutable; set => isExecutable = value; }

    [JsonProperty]
    public AccessMode AccessMode { get => accessMode; set => accessMode = value; }

    /// <summary>
    /// Returns this instance rather than a copy, so the clone and the original share the same flag
    /// and access mode.
    /// </summary>
    public override BaseValue CloneNode()
    {
        return this;
    }
}
