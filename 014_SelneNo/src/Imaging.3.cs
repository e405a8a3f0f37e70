/*
 * Runs image filters by loading pixels into an ARGB buffer, passing it through each enabled
 * filter's transform in turn, and writing the result back. For PSD layer masks, gray bytes are
 * widened to opaque ARGB and reduced back to gray by luminance. A PostScript-style evaluator
 * resolves names through the context dictionaries, runs executable arrays, strings and overload
 * sets, and pushes everything else onto the operand stack. The remaining types cover byte-backed
 * offsets for a bit packer, a two-branch tree node, optional CAD attribute reading, EMF+ texture
 * brush I/O, 2D geometry helpers, and mapping baseline TIFF options to a format choice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal static class ImageFilterApplier
{
    /// <summary>
    /// Applies the filters to the raster image pixels.
    /// </summary>
    /// <param name="image">The raster image.</param>
    /// <param name="masks">The filters.</param>
    public static void ApplyFilters(RasterImage image, ImageFilter[] masks)
    {
        // A null or empty filter list returns before validation, so even a rejected image type
        // passes unchanged.
        if (masks == null || masks.Length == 0)
            return;

        // Validation throws before any pixels are read or any filters are added.
        ValidateImage(image);

        // Smart object layers keep their pixels; each filter's Duplicate() result is appended to
        // the layer's smart filter list instead.
        if (image is SmartObjectLayer ultraHdr)
        {
            foreach (var mask in masks)
                ultraHdr.GetSmartFilters().GetFilters().Add(mask.Duplicate());

            return;
        }

        var rasterImage = new TileInfo(image.LoadArgb32Pixels(image.Bounds), image.Bounds);
        rasterImage = ApplyFiltersToBuffer(rasterImage, masks);
        // The bounds saved are the ones the transforms returned, which may differ from the bounds
        // that were loaded.
        image.SaveArgb32Pixels(rasterImage.GetBounds(), rasterImage.GetData());
    }

    /// <summary>
    /// Applies the filters to the ARGB32 raster image pixels.
    /// </summary>
    /// <param name="image">The raster image.</param>
    /// <param name="masks">The filters.</param>
    internal static TileInfo ApplyFiltersToBuffer(TileInfo image, ImageFilter[] masks)
    {
        if (masks == null || masks.Length == 0)
            return image;

        // Each transform receives the output of the previous one, so the order of the filters
        // affects the result.
        foreach (var mask in masks)
        {
            if (!mask.IsEnabled)
                continue;

            // A filter that gets no transform from the factory is skipped without an error.
            var mutator = NullSourceFactory.CreateTransform(mask);
            if (mutator != null)
            {
                image = mutator.Transform(image);
            }
        }

        return image;
    }

    internal static void ApplyFiltersToLayers(PsdLayer image, ImageFilter[] masks)
    {
        if (masks == null || masks.Length == 0)
            return;

        // The layer mask is filtered first, and its bounds then serve as the bounds for the
        // channels below.
        var baseLayer = image.GetLayerMaskData();

        var rasterImage = new TileInfo(GrayToArgb(baseLayer.GetImageData()), baseLayer.GetBounds());

        rasterImage = ApplyFiltersToBuffer(rasterImage, masks);

        baseLayer.SetImageData(ArgbToGray(rasterImage.GetData()));
        baseLayer.SetBounds(rasterImage.GetBounds());

        foreach (var layer in image.GetChannels())
        {
            // Only channels with id -2 or -3 are filtered; all other channels are left as they
            // are.
            if (layer.GetChannelId() == -2 || layer.GetChannelId() == -3)
            {
                rasterImage = new TileInfo(GrayToArgb(layer.GetInfoData()), baseLayer.GetBounds());

                rasterImage = ApplyFiltersToBuffer(rasterImage, masks);

                layer.SetInfoData(ArgbToGray(rasterImage.GetData()));
                // The raw filtered bytes become the channel data, and the compression is set to
                // Raw to match them.
                layer.SetData(layer.GetInfoData());
                layer.SetCompressionMethod(CompressionMethod.Raw);

                // The mask bounds follow each channel's result, so a later channel starts from the
                // bounds the previous transform produced.
                baseLayer.SetBounds(rasterImage.GetBounds());
            }
        }
    }

    private static void ValidateImage(RasterImage a)
    {
        // Text and fill layers, and any ImageSourceBase, raise ArgumentException with the type
        // name filled into the message.
        if (a is TextLayer || a is FillLayer)
            throw new ArgumentException(string.Format(StringDecoder.DecodeString(312889834), a.GetType().Name));

        if (a is ImageSourceBase)
            throw new ArgumentException(string.Format(StringDecoder.DecodeString(312889727), a.GetType().Name));
    }

    private static int[] GrayToArgb(byte[] a)
    {
        var result = new int[a.Length];
        for (var i = 0; i < a.Length; i++)
        {
            var v = a[i];
            // Copies the gray value into R, G and B with full alpha; for example, 0x40 becomes
            // 0xFF404040.
            var ch = unchecked((int)0xff000000 | v << 16 | v << 8 | v);
            result[i] = ch;
        }

        return result;
    }

    private static byte[] ArgbToGray(int[] a)
    {
        var result = new byte[a.Length];
        for (var i = 0; i < a.Length; i++)
        {
            var argb = a[i];
            var r = (byte)(argb >> 16);
            var g = (byte)(argb >> 8);
            var b = (byte)argb;

            // Uses the Rec. 709 luma weights and ignores alpha; for example, pure red (255, 0, 0)
            // gives 54.213, which truncates to 54.
            var v = 0.2126 * r + 0.7152 * g + 0.0722 * b;
            // The weights add up to 1, so the sum can exceed 255 only by floating-point error; the
            // clamp keeps the byte cast in range.
            v = v > byte.MaxValue ? byte.MaxValue : v;

            result[i] = (byte)v;
        }

        return result;
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ExpressionEvaluator
{
    /// <summary>
    /// Only members marked JsonProperty are serialized, so the context is the evaluator's only
    /// serialized state.
    /// </summary>
    [JsonProperty]
    private PostScriptContext context;

    /// <summary>
    /// Constructs a new instance of the <see cref="ExpressionEvaluator"/> class.
    /// </summary>
    /// <param name="context">The PostScript context.</param>
    /// <exception cref="ArgumentNullException"><paramref name="context"/> is null.</exception>
    public ExpressionEvaluator(PostScriptContext context)
    {
        if (context == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312945173));
        this.context = context;
    }
    /// <summary>
    /// Evaluates a specified code object.
    /// </summary>
    /// <param name="codeObject">The code object.</param>
    /// <param name="immediately"><b>True</b> to execute the code immediately; <b>False</b> to defer execution.</param>
    /// <exception cref="System.ArgumentNullException"><paramref name="codeObject"/> is null.</exception>
    public void Execute(object codeObject, bool immediately)
    {
        if (codeObject == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312945192));

        // Names never reach TryExecute directly; they are looked up first.
        if (codeObject is NamedCommand executable)
        { // reference
            ExecuteName(executable);
            return;
        }

        // Any object that TryExecute does not run is pushed onto the operand stack as data.
        if (TryExecute(codeObject, immediately))
            return;

        // evaluate other
        PushValue(codeObject);
    }

    private void ExecuteName(NamedCommand executable)
    {
        // A literal name (neither executable nor immediate) is pushed as itself, without a lookup.
        if (!executable.IsExecutable && !executable.EvaluateImmediately)
        { // name is not executable
            PushValue(executable);
            return;
        }

        object value;
        // A name missing from the context dictionaries raises ApplicationException with the name
        // in the message.
        if (!context.Dictionaries.TryGetValue(executable.Name, out value))
            throw new System.ApplicationException(string.Format(StringDecoder.DecodeString(312945215), executable.Name));

        // The looked-up value is pushed if it is null, if the name is immediate, or if it is not
        // executable; otherwise it runs with immediately set to true.
        if (value == null || executable.EvaluateImmediately || !TryExecute(value, true))
        {
            PushValue(value);
        }
    }

    private bool TryExecute(object codeObject, bool immediately)
    {
        // Overload sets are always invoked, whatever the immediately flag says.
        if (codeObject is OverloadSet overloadSet)
        {
            overloadSet.Invoke();
            return true;
        }

        if (codeObject is ArrayValue array)
        { // fulfilling procedure body
            // A procedure met during deferred evaluation fails this test and is pushed as data;
            // non-procedure executable arrays run either way.
            if (array.IsExecutable && (immediately || !array.IsProcedure))
            {
                context.Interpreter.Execute(array, false);

                return true;
            }
        }
        else if (codeObject is ByteSegment2 pdfString)
        {
            if (pdfString.IsExecutable)
            {
                context.Interpreter.Execute(pdfString);

                return true;
            }
        }

        return false;
    }

    private void PushValue(object value)
    {
        // Strings and names are pushed as the result of CloneNode; other values are pushed as they
        // are.
        if (value is ByteSegment2 || value is NamedCommand)
            context.Operands.Push((value as BaseValue).CloneNode());
        else
            context.Operands.Push(value);
    }
}

internal sealed class ByteBufferStorage : WeightedBitPacker
{
    /// <summary>
    /// Holds one byte per lengths entry, so each stored offset is limited to 0–255.
    /// </summary>
    private readonly byte[] data;

    public ByteBufferStorage(ushort[] lengths, double[] entropyBools) :
        base(lengths, entropyBools)
    {
        data = new byte[lengths.Length];
    }

    /// <summary>
    /// Zeroes every stored offset before the base reset.
    /// </summary>
    public override void Reset()
    {
        for (var i = 0; i < data.Length; i++)
        {
            data[i] = 0;
        }

        base.Reset();
    }

    protected override int GetOffset(int lengthsIndex)
    {
        return data[lengthsIndex];
    }

    protected override void SetOffset(int lengthsIndex, byte runLength)
    {
        data[lengthsIndex] = runLength;
    }

    public override void Seek(byte[] input, int inputOffset, int inputLength, int outputLength)
    {
        // inputOffset is a by-value parameter, so the advance that Decode makes through ref does
        // not reach the caller.
        Decode(null, input, ref inputOffset, inputLength, outputLength);
    }
}

/// <summary>
/// Key and Weight hold the two start values, and Left and Right hold the 0 and 1 branches.
/// </summary>
internal sealed class TreeNode3
{
    private uint next0Start;

    private uint next1Start;

    private TreeNode3 next0;

    private TreeNode3 next1;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode3"/> class.
    /// </summary>
    /// <param name="next0Start">The next0 code.</param>
    /// <param name="next1Start">The next1 code.</param>
    /// <param name="next0">The next node.</param>
    /// <param name="next1">The next1 node.</param>
    public TreeNode3(uint next0Start, uint next1Start, TreeNode3 next0, TreeNode3 next1)
    {
        this.SetKey(next0Start);
        this.SetWeight(next1Start);
        this.SetLeft(next0);
        this.SetRight(next1);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode3"/> class.
    /// </summary>
    /// <param name="next0Start">The next0.</param>
    /// <param name="next1Start">The entry.</param>
    public TreeNode3(uint next0Start, uint next1Start)
    {
        this.SetKey(next0Start);
        this.SetWeight(next1Start);
    }

    /// <summary>
    /// Gets next0
    /// </summary>
    public uint GetKey()
    {
        return this.next0Start;
    }

    /// <summary>
    /// Sets next0
    /// </summary>
    public void SetKey(uint value)
    {
        this.next0Start = value;
    }

    /// <summary>
    /// Gets next1Start
    /// </summary>
    public uint GetWeight()
    {
        return this.next1Start;
    }

    /// <summary>
    /// Sets next1Start
    /// </summary>
    public void SetWeight(uint value)
    {
        this.next1Start = value;
    }

    /// <summary>
    /// Gets next0 node
    /// </summary>
    public TreeNode3 GetLeft()
    {
        return this.next0;
    }

    /// <summary>
    /// Sets next0 node
    /// </summary>
    public void SetLeft(TreeNode3 value)
    {
        this.next0 = value;
    }

    /// <summary>
    /// Gets next1 node
    /// </summary>
    public TreeNode3 GetRight()
    {
        return this.next1;
    }

    /// <summary>
    /// Sets next1 node
    /// </summary>
    public void SetRight(TreeNode3 value)
    {
        this.next1 = value;
    }
}

[Tag]
internal sealed class DefaultFactory9 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        // Returns a new DbColorSet on every call.
        return new DbColorSet();
    }
}

[Tag]
internal sealed class OptionalAttributeReader
{
    /// <summary>
    /// Each value stays null until ReadAttributes reads its group code.
    /// </summary>
    private double? LtypeElementLength;
    private short? LtypeElementShape;
    private int? LtypeElementTextStyle;

    public double? GetOpacity()
    {
        return this.LtypeElementLength;
    }
    public void SetOpacity(double? value)
    {
        this.LtypeElementLength = value;
    }

    public short? GetBlendMode()
    {
        return this.LtypeElementShape;
    }
    public void SetBlendMode(short? value)
    {
        this.LtypeElementShape = value;
    }

    public int? GetChannelCount()
    {
        return this.LtypeElementTextStyle;
    }
    public void SetChannelCount(int? value)
    {
        this.LtypeElementTextStyle = value;
    }

    /// <summary>
    /// Reads optional codes in a fixed order (Cad463, then Cad063, then Cad421), storing each match
    /// and advancing with GetFirstColor. It returns the first attribute it did not consume, so a
    /// code that comes after a later code in that order is left for the caller.
    /// </summary>
    internal CadAttribute ReadAttributes(CadAttribute attribute, IPaintSource tagProvider)
    {
        if (attribute.Attribute == CadGroupCode.Cad463)
        {
            SetOpacity(attribute.GetDoubleValue());
            attribute = tagProvider.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad063)
        {
            SetBlendMode(attribute.GetShortValue());
            attribute = tagProvider.GetFirstColor();
        }

        if (attribute.Attribute == CadGroupCode.Cad421)
        {
            SetChannelCount(attribute.GetIntValue());
            attribute = tagProvider.GetFirstColor();
        }

        return attribute;
    }
}

[Tag]
internal sealed partial class ParameterGroup : EntityWithChildren
{
    public ParameterGroup() : base()
    {
        // The numeric value lives in a column registered under group code Cad040, so the accessors
        // read and write through that column.
        this.numericValue = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312963180));
        this.SetStyleRef(ObjectType.LAYER_INDEX);
        // All three lists start empty rather than null.
        this.primaryItems = new List<StringProperty>();
        this.secondaryItems = new List<StringProperty>();
        this.tags = new List<IntProperty>();
    }

    public double GetNumericValue()
    {
        return this.numericValue.Value;
    }

    public void SetNumericValue(double value)
    {
        this.numericValue.Value = value;
    }

    public List<StringProperty> GetPrimaryItems()
    {
        return this.primaryItems;
    }

    public void SetPrimaryItems(List<StringProperty> value)
    {
        this.primaryItems = value;
    }

    public List<StringProperty> GetSecondaryItems()
    {
        return this.secondaryItems;
    }

    public void SetSecondaryItems(List<StringProperty> value)
    {
        this.secondaryItems = value;
    }

    public List<IntProperty> GetTags()
    {
        return this.tags;
    }

    public void SetTags(List<IntProperty> value)
    {
        this.tags = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        // Visitors handle this entity through VisitRecord63.
        visitor.VisitRecord63(this);
    }
}

internal sealed class EmfPlusTextureBrushIO
{
    public static EmfPlusTextureBrushData ReadTextureBrushData(int dataSize, BinaryReader reader)
    {
        // The flags and the wrap mode take 8 bytes in all, so the optional data gets the remaining
        // dataSize - 8 bytes.
        var result = new EmfPlusTextureBrushData
        {
            BrushDataFlags = (EmfPlusBrushDataFlags)reader.ReadInt32(),
            WrapMode = (EmfPlusWrapMode)reader.ReadInt32()
        };

        var optionsSize = dataSize - 8;
        // The flags decide which optional data is read.
        result.OptionalData = TextureBrushDataIO.ReadOptionalData(result.BrushDataFlags, optionsSize, reader);
        return result;
    }

    public static void WriteTextureBrushData(EmfPlusTextureBrushData data, BinaryWriter writer, ConfigHolder ctx)
    {
        // Writes in the same order as the read: flags, then wrap mode, then optional data chosen
        // by the flags.
        writer.Write((int)data.BrushDataFlags);
        writer.Write((int)data.WrapMode);

        TextureBrushDataIO.WriteOptionalData(data.OptionalData, data.BrushDataFlags, writer, ctx);
    }
}

[Tag]
internal static class GeometryHelper4
{
    /// <summary>
    /// Calculates angle to point
    /// </summary>
    public static double CalculateAngle(double anX, double anY, double anXCenter, double anYCenter)
    {
        // The constant is 180/π, giving degrees. The X difference is taken as center minus point,
        // so a point right of center at (1,0) around (0,0) gives 180°, a point left of it gives
        // 0°, and (0,1) gives 90°.
        return System.Math.Atan2(anY - anYCenter, anXCenter - anX) * 57.29577951308232;
    }

    /// <summary>
    /// evaluate if 2 segments intersect, return the point if exist.
    /// </summary>
    /// <param name="p1">endpoint1 start</param>
    /// <param name="p2">endpoint1 end</param>
    /// <param name="p3">endpoint2 start</param>
    /// <param name="p4">endpoint2 end</param>
    public static PointF? IntersectSegments(PointF p1, PointF p2, PointF p3, PointF p4)
    {
        // Parametric form: ua and ub give the positions along each segment, and uB is zero when
        // the segments are parallel.
        var uaT = ((p4.X - p3.X) * (p1.Y - p3.Y)) - ((p4.Y - p3.Y) * (p1.X - p3.X));
        var ubT = ((p2.X - p1.X) * (p1.Y - p3.Y)) - ((p2.Y - p1.Y) * (p1.X - p3.X));
        var uB = ((p4.Y - p3.Y) * (p2.X - p1.X)) - ((p4.X - p3.X) * (p2.Y - p1.Y));

        // With double.Epsilon as the tolerance, only an exact zero passes.
        if (GeometryHelper4.ApproximatelyEquals(uB, 0, double.Epsilon))
        {
            if (GeometryHelper4.ApproximatelyEquals(uaT, 0, double.Epsilon))
            {
                // For collinear segments, only X ranges are compared, and the X range checks read
                // p3–p4 and p1–p2 in that order.
                if (p1.X >= p3.X && p1.X <= p4.X)
                    return p1;

                if (p3.X >= p1.X && p3.X <= p2.X)
                    return p3;

                return null;
            }

            return null;
        }

        var ua = (double)uaT / uB;

        // Rounding to 14 places lets values such as 1.0000000000000002 count as endpoints.
        ua = System.Math.Round(ua, 14);
        if (ua < 0 || ua > 1)
            return null;

        var ub = (double)ubT / uB;
        ub = System.Math.Round(ub, 14);

        if (ub < 0 || ub > 1)
            return null;

        // For example, (0,0)-(2,2) against (0,2)-(2,0) gives uaT -4 and uB -8, so ua is 0.5 and
        // the point is (1,1).
        var x = p1.X + (ua * (p2.X - p1.X));
        var y = p1.Y + (ua * (p2.Y - p1.Y));

        return new PointF((float)x, (float)y);
    }

    /// <summary>
    /// distance to segment, return the point on the line closest to A and the distance between them
    /// </summary>
    /// <returns>the distance</returns>
    public static double ClosestPointOnSegment(PointF p1, PointF p2, PointF p3, out PointF pClosest)
    {
        // p1 is the query point and p2–p3 is the segment.
        var dx = p3.X - p2.X;
        var dy = p3.Y - p2.Y;

        // A zero-length segment returns the distance from p1 to p2.
        if (GeometryHelper4.ApproximatelyEquals(dx, 0, double.Epsilon) && GeometryHelper4.ApproximatelyEquals(dy, 0, double.Epsilon))
        {
            pClosest = p2;

            dx = p1.X - p2.X;
            dy = p1.Y - p2.Y;

            return System.Math.Sqrt((double)(dx * dx + dy * dy));
        }

        // Projects p1 onto the line; t below 0 or above 1 is clamped to the nearer endpoint. For
        // example, p1 (1,1) on (0,0)-(2,0) gives t 0.5, closest point (1,0) and distance 1.
        var t = ((p1.X - p2.X) * dx + (p1.Y - p2.Y) * dy) / (dx * dx + dy * dy);

        if (t < 0)
        {
            pClosest = new PointF(p2.X, p2.Y);
            dx = p1.X - p2.X;
            dy = p1.Y - p2.Y;
        }
        else if (t > 1)
        {
            pClosest = new PointF(p3.X, p3.Y);
            dx = p1.X - p3.X;
            dy = p1.Y - p3.Y;
        }
        else
        {
            pClosest = new PointF(p2.X + t * dx, p2.Y + t * dy);
            dx = p1.X - pClosest.X;
            dy = p1.Y - pClosest.Y;
        }

        return System.Math.Sqrt((double)(dx * dx + dy * dy));
    }

    public static PointF[] ComputeArcPoints(double angle, double width, double height, PointF start)
    {
        // The opposite rectangle edge point and start form one diagonal; the two offset points sit
        // half that length on either side of its midpoint, so the four points form a square.
        var mirroredPoint = ComputeEdgePoint(angle + 180, width, height);
        var wingsDistance = GeometryHelper4.Distance(start.X, start.Y, mirroredPoint.X, mirroredPoint.Y) / 2;
        var parallelPoint = GeometryHelper4.OffsetPointAlongNormal(start.X, start.Y, mirroredPoint.X, mirroredPoint.Y, 0.5, wingsDistance);
        var antiparallelPoint = GeometryHelper4.OffsetPointAlongNormal(start.X, start.Y, mirroredPoint.X, mirroredPoint.Y, 0.5, -wingsDistance);

        return new PointF[] { start, parallelPoint, mirroredPoint, antiparallelPoint };
    }

    /// <summary>
    /// Calculates the distance between two points.
    /// </summary>
    public static double Distance(double anX1, double anY1, double anX2, double anY2)
    {
        return System.Math.Sqrt(System.Math.Pow(anX2 - anX1, 2) + System.Math.Pow(anY2 - anY1, 2));
    }

    public static PointF OffsetPointAlongNormal(double lineCenterX, double lineCenterY, double width, double height, double adj, double length)
    {
        // width and height act as the second point's X and Y; adj sets how far along the line the
        // base point lies.
        double xConst = (width - lineCenterX) * adj + lineCenterX;
        double yConst = (height - lineCenterY) * adj + lineCenterY;

        // Rotates the direction from the second point to the first by 90°; for example, (0,0) to
        // (2,0) with adj 0.5 and length 1 gives (1,-1).
        double angle = System.Math.Atan2(lineCenterY - height, lineCenterX - width) + System.Math.PI / 2.0;

        var x = (float)(xConst + System.Math.Cos(angle) * length);
        var y = (float)(yConst + System.Math.Sin(angle) * length);

        return new PointF(x, y);
    }

    public static bool ApproximatelyEquals(double x, double y, double max)
    {
        // The comparison is strict, so a tolerance of double.Epsilon passes only an exact
        // difference of zero.
        return System.Math.Abs(x - y) < max;
    }

    public static PointF IntersectLines(PointF a1, PointF a2, PointF b1, PointF b2)
    {
        var a = a2.Y - a1.Y;
        var b = a1.X - a2.X;
        var c = b2.Y - b1.Y;
        var d = b1.X - b2.X;

        // Solves both lines written as a·x + b·y = v by Cramer's rule; parallel lines give a point
        // with NaN in both coordinates.
        double denominator = a * d - c * b;
        if (System.Math.Abs(denominator) <= double.Epsilon)
            return new PointF(float.NaN, float.NaN);

        var v1 = a * a1.X + b * a1.Y;
        var v2 = c * b1.X + d * b1.Y;

        double x = (d * v1 - b * v2) / denominator;
        double y = (a * v2 - c * v1) / denominator;

        return new PointF((float)x, (float)y);
    }

    public static PointF ComputeEdgePoint(double radius, double width, double height)
    {
        var center = new PointF((float)(width / 2), (float)(height / 2));
        // radius is used as an angle in degrees; a magnitude over 90 starts from the left edge,
        // otherwise from the right edge.
        var point = new PointF(System.Math.Abs(radius) > 90 ? 0f : (float)width, (float)(height / 2));
        var adj = System.Math.Tan(System.Math.PI / 180 * radius) * (point.X - center.X);
        point.Y = (float)(height / 2 - adj);

        // If the ray leaves through the top or bottom edge, the point is clipped to that edge. For
        // example, 100×50 at 45° first gives Y -25, and clipping to the top edge gives (75,0).
        if (point.Y < 0)
            point = IntersectLines(center, point, new PointF(0, 0), new PointF((float)width, 0));
        else if (point.Y > height)
            point = IntersectLines(center, point, new PointF(0, (float)height), new PointF((float)width, (float)height));

        return point;
    }
}

internal static class TiffPixelFormatResolver
{
    public static BestMatch ResolveTiffFormat(TiffOptions tiffOptions)
    {
        // Only the Baseline standard is checked; any other standard, or any combination below that
        // matches no case, returns Verbose.
        if (tiffOptions == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312882124));

        if (tiffOptions.FileStandard == TiffFileStandards.Baseline)
        {
            var photometric = tiffOptions.Photometric;
            var compression = tiffOptions.Compression;
            var bitsPerSample = tiffOptions.BitsPerSample;

            // BW PHOTOMETRIC
            if (photometric == TiffPhotometrics.MinIsWhite || photometric == TiffPhotometrics.MinIsBlack)
            {
                // Black and white needs exactly one sample of 1 bit; CcittRle is accepted only
                // here.
                if (
                    compression == TiffCompressions.None
                    || compression == TiffCompressions.Packbits
                    || compression == TiffCompressions.CcittRle
                    )
                {
                    if (bitsPerSample.Length == 1 && bitsPerSample[0] == 1)
                    {
                        return BestMatch.TiffBwUncompressed;
                    }
                }
            }

            // GRAYSCALE PHOTOMETRIC
            if (photometric == TiffPhotometrics.MinIsWhite || photometric == TiffPhotometrics.MinIsBlack)
            {
                // Grayscale needs one sample of 4 or 8 bits, with no compression or Packbits.
                if (compression == TiffCompressions.None || compression == TiffCompressions.Packbits)
                {
                    if (bitsPerSample.Length == 1)
                    {
                        if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8)
                        {
                            return BestMatch.TiffGrayscaleUncompressed;
                        }
                    }
                }
            }

            // PALETTE
            if (photometric == TiffPhotometrics.Palette)
            {
                // Palette images pass under the same sample and compression rules as grayscale.
                if (compression == TiffCompressions.None || compression == TiffCompressions.Packbits)
                {
                    if (bitsPerSample.Length == 1)
                    {
                        if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8)
                        {
                            return BestMatch.TiffPaletteUncompressed;
                        }
                    }
                }
            }

            // RGB
            if (photometric == TiffPhotometrics.Rgb)
            {
                if (compression == TiffCompressions.None || compression == TiffCompressions.Packbits)
                {
                    if (bitsPerSample.Length >= 3)
                    {
                        if (bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
                        {
                            // Extra samples beyond three are allowed, but a color map rules out
                            // the RGB match.
                            if (tiffOptions.SamplesPerPixel >= 3 && tiffOptions.ColorMap == null)
                            {
                                return BestMatch.TiffRgbUncompressed;
                            }
                        }
                    }
                }
            }
        }

        return BestMatch.Verbose;
    }
}
