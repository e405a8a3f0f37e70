/// <summary>
/// Gathers separate internal helpers for reading and writing layered image files: parsing and
/// serialising layer and adjustment data, converting and rendering pixels, choosing loaders and
/// exporters for raster and vector images, holding deflate codec state, and subsetting TrueType
/// fonts. The types do not reference one another's state. The only process-wide state is the
/// locator singleton and the static loader table. In the gradient renderer, the constructor fixes a
/// geometry delegate and a colour delegate once. Each pixel then flows from the geometry function
/// to a position and through ColorAt to a packed colour. The deflate state refuses to start one
/// engine while the other exists, and its End methods clear the engine so the other mode can start.
/// </summary>
internal sealed class VscgLayerResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader {
    public VscgLayerResourceLoader() {
    }

    /// <summary>
    /// Reads eight bytes at the current position and accepts them only when they are the big-endian
    /// signature constant followed by the key constant. A short read, such as a stream with fewer
    /// than eight bytes left, yields false. The read moves the stream position, but Load does not
    /// depend on that because it seeks absolutely.
    /// </summary>
    public bool CanLoad(Aspose.PSD.StreamContainer stream, int version) {
        bool canLoad = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)header, 0);
            int key = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)header, 4);
            canLoad = signature == 0x3842494D /* '8BIM' */ && 0x76736367 /* 'vscg' */ == key;
        }
        return canLoad;
    }

    /// <summary>
    /// Expects the resource to start at stream offset zero. The layout is signature and key (8
    /// bytes), then length, key and descriptor version (4 bytes each), then the descriptor body.
    /// Returns a stroke resource filled with the key, class name, class ID and parsed structures,
    /// and leaves the stream just past the declared payload.
    /// </summary>
    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int version) {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources.VscgResource
                resource;
        byte[] data;

        int headerSize = 8; // Signature
        // Seeks from Begin rather than relative to the current position, so the result does not
        // depend on where CanLoad left the stream.
        stream.Seek(headerSize, Aspose.PSD.SeekOrigin.Begin);

        data = PsdStringIO.ReadBytes(stream, 3L * sizeof(int));

        // The length counts the bytes after the length field itself, as the final seek shows.
        int dataLength = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)data, 0);
        int resourceKey = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)data, 4);
        int descriptorVersion = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>)data, 8);

        // Only descriptor version 16 is understood. Any other value stops loading with an
        // exception instead of misreading the body.
        if (descriptorVersion != 0x10)
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.DecodeString(2109658694));

        string className;
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classId;

        // Parses the descriptor body from the current position and reports its class name and
        // class ID through the out parameters.
        var structures = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructuresRegistry.amxy(stream, out className, out classId);

        resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources.VscgResource();
        resource.anel(resourceKey);
        resource.anek(className);
        resource.anek(classId);
        resource.anek(structures);

        // Jumps to just past the declared payload, whatever the descriptor parse consumed. With
        // dataLength 100 the position becomes 8 + 4 + 100 = 112, so any unread trailing bytes are
        // skipped.
        stream.Seek(headerSize + sizeof(int) + dataLength, Aspose.PSD.SeekOrigin.Begin);
        return resource;
    }
}
internal sealed class ChannelOrderConverter : PixelConverterBase {
    public ChannelOrderConverter() {
    }

    /// <summary>
    /// Reverses the byte order of each three-byte pixel, so source bytes 10, 20, 30 are written as
    /// 30, 20, 10. Source rows advance by the inherited rowStride and destination rows by
    /// destinationStride, so the two buffers may carry different row padding. Each row needs 3 ×
    /// width bytes from its start in both buffers.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset,
            int sourceCount,
            int width, int height,
            byte[] destination, int destinationOffset,
            int destinationStride) {
        int destinationIndex, sourceIndex;
        for (int row = 0; row < height; row++) {
            int column;
            int rowStart = sourceOffset + rowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            sourceIndex = rowStart;
            for (column = 0; column < width; column++) {
                // All three reads happen before any write, so the swap also holds when source and
                // destination are the same buffer at the same offset.
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
            }
        }
    }
}
/// <summary>
/// Base for adjustments that store input and output ranges as flat arrays of min/max pairs. It
/// writes them, together with a subclass-supplied descriptor ID, before the shared block
/// properties.
/// </summary>
internal abstract class RangedAdjustment : ContentBlock {
    private readonly int inputRangeCount;
    private readonly int outputRangeCount;
    private readonly float[] inputRanges;
    private readonly float[] outputRanges;

    /// <summary>
    /// The counts are stored before validation because ValidateRanges receives them through the
    /// getters. The arrays are kept by reference, not copied.
    /// </summary>
    internal RangedAdjustment(RenderContext3 context, int inputCount, int outputCount,
                      float[] inputValues, float[] outputValues)
        : base(context) {
        this.inputRangeCount = inputCount;
        this.outputRangeCount = outputCount;
        ValidateRanges(inputValues, this.GetInputRangeCount());
        this.inputRanges = inputValues;
        ValidateRanges(outputValues, this.GetOutputRangeCount());
        this.outputRanges = outputValues;
    }

    /// <summary>
    /// Requires the array length to be a multiple of count, then checks the first count pairs for
    /// min ≤ max. The loop reads 2 × count entries, so the array must hold at least that many.
    /// Example: count 2 with [0, 1, 0.5, 0.2] passes the length test, but pair 1 has 0.5 &gt; 0.2
    /// and throws. A count of zero throws DivideByZeroException from the modulo, and a null array
    /// throws NullReferenceException.
    /// </summary>
    private static void ValidateRanges(float[] ranges, int count) {
        if (ranges.Length % count != 0)
            throw new System.ArgumentException(StringTable.DecodeString(2109713390));

        for (int index = 0; index < count; index++)
            if (ranges[index * 2] > ranges[index * 2 + 1])
                throw new System.ArgumentException(StringTable.DecodeString(2109713167));
    }

    /// <summary>
    /// Writes three keyed values (descriptor ID, input ranges, output ranges), then lets the base
    /// class append its own properties.
    /// </summary>
    internal override void WriteProperties(ImageResourceWriter writer) {
        writer.airv(StringTable.DecodeString(2109713198), this.GetDescriptorId());
        writer.airv(StringTable.DecodeString(2109713218), this.inputRanges);
        writer.airv(StringTable.DecodeString(2109713228), this.outputRanges);

        base.WriteProperties(writer);
    }
    /// <summary>
    /// Supplied by each concrete adjustment and written as the first property.
    /// </summary>
    protected abstract int GetDescriptorId();

    /// <summary>
    /// Returns the stored array itself, so changes made by the caller show up in later writes.
    /// </summary>
    internal float[] GetInputRanges() {
        return inputRanges;
    }
    internal float[] GetOutputRanges() {
        return outputRanges;
    }
    internal int GetInputRangeCount() {
        return inputRangeCount;
    }
    internal int GetOutputRangeCount() {
        return outputRangeCount;
    }
}
/// <summary>
/// Exposes a bound numeric value as a drop-down node, both as a float and as formatted display
/// text.
/// </summary>
internal sealed class NumericValueProperty : ScalarFilterBase {

    /// <summary>
    /// Null until Bind is called. GetValue, NumericValue and GetDisplayText all dereference it and
    /// throw before binding.
    /// </summary>
    private NumericValue3 valueSource;

    public NumericValueProperty() {

    }

    public override AiNodeType GetNodeType() {
        return AiNodeType.DropDown;
    }

    public override float GetValue() {
        return (float)valueSource.GetValue();
    }

    public float NumericValue() {
        return (float)valueSource.GetValue();
    }

    public override string GetDisplayText() {
        // Formats with the current culture (the provider is null), strips trailing zeros and turns
        // commas into dots. A comma decimal separator therefore still yields dot-separated text.
        // Text made only of zeros trims to empty, and the fallback string is returned instead.
        string text = string.Format((System.IFormatProvider)null, StringTable.DecodeString(2109493082), valueSource.GetValue()).TrimEnd('0').Replace(',', '.');
        return !string.IsNullOrEmpty(text) ? text : StringTable.DecodeString(2109500516);
    }

    /// <summary>
    /// The cast throws InvalidCastException when the source is not a NumericValue3.
    /// </summary>
    public override void Bind(TextBase source) {
        valueSource = (NumericValue3)source;
    }
}
/// <summary>
/// Computes a packed colour for each pixel of a width × height area from gradient fill settings.
/// The constructor picks a geometry function per gradient type and a colour function per
/// interpolation method, and MapPixel chains them.
/// </summary>
internal sealed class GradientRenderer {

    private readonly Aspose.PSD.PointF direction;

    private readonly Aspose.PSD.FileFormats.Psd.Layers.IGradientColorPoint[] colorPoints;
    private readonly Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientTransparencyPoint[] transparencyPoints;
    /// <summary>
    /// Slots 0–2 hold the colour-stop curves and slot 3 the transparency curve. InitializeCurves
    /// fills them and ColorCurves reads them.
    /// </summary>
    private readonly CurveInterpolator[] stopCurves = new CurveInterpolator[] { new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator() };
    private readonly int width;
    private readonly int height;

    private readonly Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientFillSettings settings;
    private readonly Aspose.PSD.PointF radialStep;
    private readonly Aspose.PSD.PointF offset;
    private readonly Aspose.PSD.PointF edgePoint;
    /// <summary>
    /// Null for a noise gradient, because the constructor returns before assigning it.
    /// </summary>
    private readonly BinaryFunc<double, double, int> pixelMapper;

    private readonly GradientInterpolation interpolation;
    private readonly Mapper<double, int> colorFunction;

    /// <summary>
    /// Set only for Diamond gradients, and read only by FindDiamondIntersection.
    /// </summary>
    private Aspose.PSD.PointF[] diamondPoints;
    /// <summary>
    /// Set only for Reflected gradients. ComputeReflected reads its first two points as a segment.
    /// </summary>
    private Aspose.PSD.PointF[] reflectedPoints;

    public GradientRenderer(
        Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientFillSettings fillSettings,
        int areaWidth, int areaHeight) {

        // Noise gradients stop construction here and leave every field at its default. MapPixel
        // then returns 0 for each pixel.
        if (fillSettings.Gradient is Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseGradient)
            return;

        this.width = areaWidth;
        this.height = areaHeight;
        this.settings = fillSettings;

        interpolation = new GradientInterpolation(settings.InterpolationMethod);

        // Any non-noise gradient must be a SolidGradient; otherwise the cast throws
        // InvalidCastException.
        var solidGradient = (Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)settings.Gradient;
        colorPoints = solidGradient.ColorPoints;
        transparencyPoints = solidGradient.TransparencyPoints;
        edgePoint = GeometryHelpers.ComputeEdgePoint(settings.Angle, areaWidth, areaHeight);
        pixelMapper = this.SelectPixelMapper(settings.GradientType);

        Aspose.PSD.PointF[][] colorCurvePoints = GradientPointConverter.BuildColorPoints(((Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)settings.Gradient).ColorPoints);
        Aspose.PSD.PointF[] transparencyCurvePoints = GradientPointConverter.BuildTransparencyPoints(((Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)settings.Gradient).TransparencyPoints);

        // Needs width, height, settings and edgePoint already assigned, since it builds the
        // diamond or reflected points from them.
        this.InitializeCurves(colorCurvePoints, transparencyCurvePoints);

        colorFunction = this.SelectColorFunction();

        // Per-pixel step on the 0–4096 position scale along the gradient angle. Width 100 and
        // angle 0 give (40.96, 0).
        radialStep = new Aspose.PSD.PointF(
            (float)(1f / areaWidth * 4096.0 * System.Math.Cos(settings.Angle * (System.Math.PI / 180.0))),
            (float)(1f / areaHeight * 4096.0 * System.Math.Sin(settings.Angle * (System.Math.PI / 180.0)))
        );

        // Offsets are percentages of the area. HorizontalOffset 10 on a 200-pixel width shifts the
        // centre by 20 pixels.
        offset = new Aspose.PSD.PointF(
            (float)(settings.HorizontalOffset / 100.0 * areaWidth),
            (float)(settings.VerticalOffset / 100.0 * areaHeight)
        );

        // Must follow both InitializeCurves and the offset assignment, because it translates the
        // diamond points by offset.
        this.ApplyDiamondOffset();

        var angleRadians = settings.Angle * (System.Math.PI / 180.0);
        var directionX = System.Math.Cos(angleRadians);
        // The sine is negated, so angle 90 gives direction (0, −1) while angle 0 gives (1, 0).
        var directionY = -System.Math.Sin(angleRadians);

        direction = new Aspose.PSD.PointF((float)directionX, (float)directionY);
    }

    /// <summary>
    /// Returns a packed colour for one pixel, or 0 when no mapper exists, as happens for a noise
    /// gradient.
    /// </summary>
    public int MapPixel(double x, double y) {
        if (pixelMapper != null) return pixelMapper(x, y);
        return 0;
    }

    private void InitializeCurves(
        Aspose.PSD.PointF[][] colorCurvePoints,
        Aspose.PSD.PointF[] transparencyCurvePoints) {
        // Assigns as many colour curves as the converter returned, starting at slot 0. Slot 3 is
        // then set to the transparency curve.
        for (int index = 0; index < colorCurvePoints.Length; index++)
            stopCurves[index].SetPoints(colorCurvePoints[index]);
        stopCurves[3].SetPoints(transparencyCurvePoints);

        // Other gradient types need no helper polygon and leave both point arrays null.
        switch (settings.GradientType) {
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Diamond:
                diamondPoints = GeometryHelpers.ComputeAnglePoints(settings.Angle, width, height, this.edgePoint);
                break;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Reflected:
                reflectedPoints = GeometryHelpers.ComputeOffsetPoints(width, height, this.edgePoint);
                break;
        }
    }

    /// <summary>
    /// Only the diamond points are shifted once here. The reflected gradient applies offset per
    /// pixel instead.
    /// </summary>
    private void ApplyDiamondOffset() {
        var gradientType = settings.GradientType;

        if (gradientType != Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Diamond)
            return;

        if (diamondPoints != null) diamondPoints = GeometryHelpers.TranslatePoints(diamondPoints, offset);
    }

    /// <summary>
    /// Maps each of the five gradient types to its geometry method. Any other value throws
    /// ArgumentOutOfRangeException with a message containing the type.
    /// </summary>
    private BinaryFunc<double, double, int> SelectPixelMapper(
            Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType gradientType) {
        switch (gradientType) {
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Linear:
                return this.ComputeLinear;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Radial:
                return this.ComputeRadial;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Angle:
                return this.ComputeAngle;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Reflected:
                return this.ComputeReflected;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Diamond:
                return this.ComputeDiamond;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109611375) + gradientType
                        + StringTable.DecodeString(2109490720));
        }
    }

    /// <summary>
    /// The interpolation helper gets the first try at a stripe value. Only when it declines is a
    /// linear position along direction computed. Both results use the 0–4096 scale that ColorAt
    /// reverses against.
    /// </summary>
    private int ComputeLinear(double x, double y) {
        double stripeValue;
        if (interpolation.TryComputeStripeValue(
                x, y,
                width, height,
                offset,
                edgePoint,
                settings.Angle,
                settings.Scale,
                4096,
                out stripeValue)) {
            return this.ColorAt(stripeValue);
        }

        double position = GradientMath2.LinearGradientPosition(
                x, y,
                width, height,
                offset,
                direction,
                settings.Scale,
                false, 4096);
        return this.ColorAt(position);
    }

    private int ComputeRadial(double x, double y) {
        double distance, verticalFactor;

        // Because radialStep.X is 4096/width × cos and radialStep.Y is 4096/height × sin, this
        // reduces to |cos| + |sin| of the angle: 1 at 0°, about 1.414 at 45°.
        double radius =
                System.Math.Abs(radialStep.X / (1 / (double)width * 4096)) +
                System.Math.Abs(radialStep.Y / (1 / (double)height * 4096));

        interpolation.OffsetCoordinates(x, y, out double offsetX, out double offsetY);

        // The centre is the area midpoint shifted by the percentage offset.
        double centerX = width / 2.0 + offset.X;
        double centerY = height / 2.0 + offset.Y;

        distance = GeometryHelpers.Distance(offsetX, offsetY, centerX, centerY);

        if (interpolation.TryComputeLinearValue(distance, width, height, edgePoint, settings.Angle, settings.Scale, 4096, out double stripeValue)) {
            return this.ColorAt(stripeValue);
        }

        // Past the stripe check, the distance is doubled and divided by radius, and the same
        // factor goes to both axes. Distance 30 at angle 0 gives 60.
        distance *= 2;

        double horizontalFactor = distance / radius;

        verticalFactor = distance / radius;

        return this.ColorFromOffset(horizontalFactor, verticalFactor);
    }

    private int ComputeAngle(double x, double y) {
        double angle, fraction, scaled;
        var startAngle = 180 - settings.Angle;

        interpolation.OffsetCoordinates(x, y, out double offsetX, out double offsetY);

        angle = GeometryHelpers.AngleDegrees(
            width / 2.0 + offset.X, height / 2.0 + offset.Y,
            offsetX, offsetY);

        // Mirrors the measured angle, rotates it by the start angle and wraps it into [0, 360).
        // With settings.Angle 90 and a measured 30°: 180 − 30 = 150, minus 90 gives 60, so
        // fraction becomes 60 / 360 ≈ 0.167.
        angle = 180 - angle;
        angle -= startAngle;

        if (angle < 0)
            angle = 360 + angle;

        fraction = angle / 360;
        // A full turn wraps to 0 so the fraction stays in [0, 1). The scaled value gets the same
        // treatment below.
        if (fraction >= 1) fraction = 0;

        var scaledFraction = interpolation.ScaleByPercent(
            fraction,
            settings.Scale);
        scaled = scaledFraction;
        if (scaled >= 1) scaled = 0;

        // The scaled fraction becomes pixel offsets on both axes before conversion to a position.
        double offsetWidth = width * scaled;
        double offsetHeight = height * scaled;

        // The stripe test uses the unscaled fraction, while the fallback path uses the scaled one.
        if (interpolation.TryScaleLinear(fraction, 4096, out double stripeValue)) {
            return this.ColorAt(stripeValue);
        }

        return this.ColorFromOffset(offsetWidth, offsetHeight);
    }

    private int ComputeReflected(double x, double y) {
        double offsetX, offsetY;
        interpolation.OffsetCoordinates(x, y, out offsetX, out offsetY);

        if (interpolation.TryComputeStripeDistance(offsetX, offsetY,
                width, height,
                offset,
                edgePoint,
                settings.Scale,
                4096,
                out double stripeValue)) {
            return this.ColorAt(stripeValue);
        }

        // Removes the percentage offset so the point is measured against the unshifted segment
        // stored in reflectedPoints.
        var point = new Aspose.PSD.PointF((float)(offsetX - offset.X),
                (float)(offsetY - offset.Y));

        var distance = GeometryHelpers.DistanceToSegment(point, reflectedPoints[0], reflectedPoints[1], out var nearestPoint);

        // Normalises by the distance from the area centre to edgePoint. A point 25 pixels from the
        // segment, with that distance at 50, gives ratio 0.5, i.e. offsets of width/2 and
        // height/2.
        var halfDiagonal = GeometryHelpers.Distance(width / 2.0, height / 2.0, edgePoint.X, edgePoint.Y);

        var ratio = distance / halfDiagonal;

        var offsetWidth = width * ratio;
        var offsetHeight = height * ratio;

        return this.ColorFromOffset(offsetWidth, offsetHeight);
    }

    private int ComputeDiamond(double x, double y) {
        double offsetX, offsetY, angle, distance;
        Aspose.PSD.PointF edge;
        double edgeDistance;
        System.Nullable<Aspose.PSD.PointF> intersection;
        double offsetWidth, offsetHeight;
        Aspose.PSD.PointF point;
        double stripeValue;

        Aspose.PSD.PointF center = new Aspose.PSD.PointF(
            (float)(width / 2.0 + offset.X),
            (float)(height / 2.0 + offset.Y));

        interpolation.OffsetCoordinates(x, y, out offsetX, out offsetY);

        if (interpolation.TryComputeStripeOffset(x, y, width, height, offset,
                edgePoint, settings.Scale, 4096, out stripeValue)) {
            return this.ColorAt(stripeValue);
        }

        // The border point at the pixel's angle serves as a farther ray target in case the ray to
        // the pixel itself misses the diamond.
        angle = GeometryHelpers.AngleDegrees(center.X, center.Y, offsetX, offsetY);
        edge = GeometryHelpers.ComputeEdgePoint(angle, width, height);

        point = new Aspose.PSD.PointF((float)offsetX,
                (float)offsetY);
        distance = GeometryHelpers.Distance(center.X, center.Y, offsetX, offsetY);

        // A pixel at the centre maps straight to offset 0, which skips the intersection search
        // with a zero-length ray.
        if (distance <= double.Epsilon)
            return this.ColorFromOffset(0, 0);

        // Tries the ray to the pixel first, then the longer ray to the border point. When neither
        // meets the diamond, the pixel is treated as fully outside, with offsets equal to the area
        // size.
        intersection = this.FindDiamondIntersection(center, point);
        if (!intersection.HasValue) {
            intersection = this.FindDiamondIntersection(center, edge);
            if (!intersection.HasValue) {
                return this.ColorFromOffset(width, height);
            }
        }

        edgeDistance = GeometryHelpers.Distance(center.X, center.Y, intersection.Value.X,
                intersection.Value.Y);

        // The ratio is the pixel's distance relative to the diamond edge on the same ray: 1 on the
        // edge, above 1 outside it.
        var ratio = distance / edgeDistance;

        offsetWidth = width * ratio;
        offsetHeight = height * ratio;

        return this.ColorFromOffset(offsetWidth, offsetHeight);
    }

    /// <summary>
    /// Depends on diamondPoints, which is set only for Diamond gradients, so it is meaningful only
    /// when called from ComputeDiamond.
    /// </summary>
    private System.Nullable<Aspose.PSD.PointF> FindDiamondIntersection(
            Aspose.PSD.PointF start,
            Aspose.PSD.PointF end) {
        return GeometryHelpers.FindNearestIntersection(start, end, diamondPoints);
    }

    private int ColorFromOffset(double offsetWidth, double offsetHeight) {

        double position = this.RadialPosition(offsetWidth, offsetHeight);
        return this.ColorAt(position);
    }

    /// <summary>
    /// Reverse mirrors the position on the 0–4096 scale, so 1000 becomes 3096.
    /// </summary>
    private int ColorAt(double position) {
        if (settings.Reverse)
            position = 4096 - position;
        return colorFunction(position);
    }

    /// <summary>
    /// Four interpolation methods have dedicated colour functions. Any other value falls back to
    /// the classic stop conversion for linear gradients and to the curve-based colours for every
    /// other gradient type.
    /// </summary>
    private Mapper<double, int> SelectColorFunction() {
        switch (settings.InterpolationMethod) {
            case
                Aspose.PSD.FileFormats.Psd.Layers.FillSettings.InterpolationMethod.Perceptual:
                return this.ColorPerceptual;
            case
                Aspose.PSD.FileFormats.Psd.Layers.FillSettings.InterpolationMethod.Smooth:
                return this.ColorSmooth;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.InterpolationMethod.Linear:
                return this.ColorLinear;
            case Aspose.PSD.FileFormats.Psd.Layers.FillSettings.InterpolationMethod.Stripes:
                return this.ColorStripes;
        }

        return settings.GradientType ==
                Aspose.PSD.FileFormats.Psd.Layers.FillSettings.GradientType.Linear ?
                        (Mapper<double, int>)this.ColorClassic : this.ColorCurves;
    }

    private int ColorClassic(double position) => GradientColorConverter.ConvertGradientStops(colorPoints, transparencyPoints, position);

    private int ColorCurves(double position) => GradientColorConverter.ColorFromStops(stopCurves, position, 2.55);

    private int ColorSmooth(double position) => GradientInterpolator.ComputeGradientColor(colorPoints, transparencyPoints, position);

    private int ColorLinear(double position) =>
            GradientMath.ComputeArgb(colorPoints, transparencyPoints, position, settings.GradientType, settings.Scale);

    private int ColorPerceptual(double position) =>
            evq.aewd(colorPoints, transparencyPoints, position, settings.GradientType);

    private int ColorStripes(double position) => ajc.mjs(colorPoints, transparencyPoints, position);

    /// <summary>
    /// Converts axis offsets to a position using the precomputed radialStep and the 0–4096 scale.
    /// </summary>
    private double RadialPosition(double offsetWidth, double offsetHeight) =>
            GradientMath2.RadialGradientPosition(offsetWidth, offsetHeight, radialStep, width,
                    height, settings.Scale, false, 4096);
}
/// <summary>
/// Process-wide holder of three handlers, created eagerly with the type, so every caller of
/// GetInstance sees the same handlers.
/// </summary>
internal sealed class ServiceLocator {

    private static ServiceLocator instance = new ServiceLocator();

    private ILoggable defaultHandler = new DefaultDataSource();
    private IToggleProvider fallbackHandler = new DefaultFactory3();
    private readonly ICreator extraHandler = new frs();

    /// <summary>
    /// Private, so the static instance is the only one.
    /// </summary>
    private ServiceLocator() {
    }

    public static ServiceLocator GetInstance() => ServiceLocator.instance;

    public ILoggable GetDefaultHandler() => defaultHandler;
    /// <summary>
    /// Replaces the handler for every later caller. Null is stored as given, without a check.
    /// </summary>
    public void SetDefaultHandler(ILoggable handler) => this.defaultHandler = handler;

    public IToggleProvider GetFallbackHandler() => fallbackHandler;
    public void SetFallbackHandler(IToggleProvider handler) => this.fallbackHandler = handler;

    /// <summary>
    /// Fixed at construction; there is no setter for it.
    /// </summary>
    public ICreator GetExtraHandler() => extraHandler;
}
internal static class LoaderRegistry {

    /// <summary>
    /// Maps each factory's header key to one factory. The static constructor fills it once.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ImageFormatKey, ILoaderFactory>
                loaders = new System.Collections.Generic.Dictionary<ImageFormatKey, ILoaderFactory>();

    /// <summary>
    /// Builds twelve factories per compression loader, 24 in all, and keys them by GetHeader. When
    /// two factories report an equal header, the later one overwrites the earlier. A factory built
    /// around PsdLoaderFactory, which is added second, would therefore replace an earlier one with
    /// the same header.
    /// </summary>
    static LoaderRegistry() {
        IPsdCompressionLoader[] compressionLoaders = new IPsdCompressionLoader[] { new ajf(), new PsdLoaderFactory() };

        var factories = new System.Collections.Generic.List<ILoaderFactory>();

        foreach (var compressionLoader in compressionLoaders) {
            factories.Add(new evt(compressionLoader));
            factories.Add(new cqf(compressionLoader));
            factories.Add(new GrayscaleImageOptions(compressionLoader));
            factories.Add(new GrayscaleColorMapFactory(compressionLoader));
            factories.Add(new IndexedImageLoader2(compressionLoader));
            factories.Add(new RgbImageHandler(compressionLoader));
            factories.Add(new byh(compressionLoader));
            factories.Add(new RgbColorModel(compressionLoader));
            factories.Add(new CmykImageHandler(compressionLoader));
            factories.Add(new CmykPaletteHandler(compressionLoader));
            factories.Add(new eff(compressionLoader));
            factories.Add(new LabRasterCreator(compressionLoader));
        }

        foreach (var factory in factories) {
            loaders[factory.GetHeader()] = factory;
        }
    }

    /// <summary>
    /// Does not consult the loaders table. It asks the embedded resource host to run a fixed key
    /// with the format as the only argument and casts the result to ILoaderFactory.
    /// </summary>
    public static ILoaderFactory CreateHandler(ImageFormatKey format) {
        return (ILoaderFactory)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "1/_+O;c6IS", new object[] { format });
    }

    /// <summary>
    /// Resolves a factory for the format and passes every remaining argument unchanged to its
    /// CreateLoader.
    /// </summary>
    public static IPsdRasterLoader LoadImage(ImageFormatKey format,
            Aspose.PSD.StreamContainer stream,
            long position,
            PsdHeader2 header,
            Aspose.PSD.IColorPalette palette,
            Aspose.PSD.Sources.StreamSource source,
            Aspose.PSD.Sources.StreamSource extraSource,
            Aspose.PSD.LoadOptions loadOptions) {

        var factory = LoaderRegistry.CreateHandler(format);
        return factory.CreateLoader(
                stream, position, header, palette, source, extraSource, loadOptions);
    }

}
/// <summary>
/// Export base that turns each page into a raster image before handing it to SaveRaster. It
/// notifies the image's container before and after each save.
/// </summary>
internal abstract class ImageSaverBase2 : ImageExporterBase {
    protected ImageSaverBase2() {
    }

    /// <summary>
    /// Chooses among three paths. Vector images are rasterized, full-frame exports of IRange images
    /// use oma's full frame, and anything else must already be a RasterImage. In every path, bounds
    /// equal to GetSourceBounds are replaced by the bounds of the image actually saved.
    /// </summary>
    protected override void ExportPage(ImageExporterBase.ExportState state, Aspose.PSD.Image image,
            System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options,
            Aspose.PSD.Rectangle bounds, Aspose.PSD.Rectangle sourceRectangle) {
        using(ExportScopeFactory.adox()) {
            if (image is Aspose.PSD.VectorImage) {
                // Missing rasterization options are created from the source image defaults, with a
                // white background and the image size. They are stored back into the caller's
                // options object.
                if (options.VectorRasterizationOptions == null) {
                    options.VectorRasterizationOptions = (Aspose.PSD.ImageOptions.VectorRasterizationOptions)(object)this.GetSourceImage().GetDefaultOptions(
                            new object[] { Aspose.PSD.Color.White,
                            image.Width, image.Height });
                }

                var vectorImage = (Aspose.PSD.VectorImage)image;
                // The vector frame is announced and released around rasterization, before the
                // raster result gets its own pair of calls.
                this.BeginFrame(state, vectorImage);
                var rasterized = VectorRasterizer.RasterizeToImage(vectorImage, options, sourceRectangle);
                this.EndFrame(state, vectorImage);

                try {
                    this.BeginFrame(state, rasterized);
                    if (bounds == this.GetSourceBounds())
                        bounds = rasterized.Bounds;
                    this.SaveRaster(state, rasterized, stream, options, bounds);
                    this.EndFrame(state, rasterized);
                } finally {
                    // Disposes only an image the rasterizer produced. If it returned the source
                    // image itself, that image stays with the caller.
                    if (rasterized != image)
                        rasterized.Dispose();
                }
            } else {
                if (options.FullFrame && image is IRange rangeImage) {
                    var fullFrame = rangeImage.oma();
                    try {
                        this.BeginFrame(state, fullFrame);
                        if (bounds == this.GetSourceBounds())
                            bounds = fullFrame.Bounds;
                        this.SaveRaster(state, fullFrame, stream, options, bounds);
                        this.EndFrame(state, fullFrame);
                    } finally {
                        // Same rule for the full frame: only a newly produced image is disposed
                        // here.
                        if (fullFrame != image)
                            fullFrame.Dispose();
                    }

                    // Returns so the full frame is not saved a second time by the plain raster
                    // path.
                    return;
                }

                // Images reaching this point must be RasterImage; otherwise the cast throws
                // InvalidCastException.
                var rasterImage = (Aspose.PSD.RasterImage)image;
                this.BeginFrame(state, rasterImage);
                if (bounds == this.GetSourceBounds())
                    bounds = rasterImage.Bounds;
                this.SaveRaster(state, rasterImage, stream, options, bounds);
                this.EndFrame(state, rasterImage);
            }
        }
    }

    /// <summary>
    /// Notifies only containers that are MultiFrameImage. Any other container, or none, means no
    /// call.
    /// </summary>
    private void BeginFrame(ImageExporterBase.ExportState state, Aspose.PSD.VectorImage vectorImage) {
        var container = vectorImage.Container as MultiFrameImage;
        if (container != null)
            container.NotifyFrameChanged(state.aknl(), vectorImage);
    }

    private void EndFrame(ImageExporterBase.ExportState state, Aspose.PSD.VectorImage vectorImage) {
        var container = vectorImage.Container as MultiFrameImage;
        if (container != null)
            container.DisposeFrame(state.aknl(), vectorImage);
    }

    /// <summary>
    /// Same pattern for raster images, but only when the container is a CachedRasterImage2.
    /// </summary>
    private void BeginFrame(ImageExporterBase.ExportState state, Aspose.PSD.RasterImage rasterImage) {
        var container = rasterImage.Container as CachedRasterImage2;
        container?.InvokeWrapped(state.aknl(), rasterImage);
    }

    private void EndFrame(ImageExporterBase.ExportState state, Aspose.PSD.RasterImage rasterImage) {
        var container = rasterImage.Container as CachedRasterImage2;
        container?.DisposeWrapped(state.aknl(), rasterImage);
    }

    protected abstract void SaveRaster(ImageExporterBase.ExportState state, Aspose.PSD.RasterImage rasterImage,
            System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options,
            Aspose.PSD.Rectangle bounds);
}
/// <summary>
/// Cursor and engine state for a deflate or inflate codec: input and output positions, running
/// counters, checksum, and which engine is active.
/// </summary>
internal sealed class DeflateStreamState {

    private eix inputStream;
    /// <summary>
    /// Input cursor. inputIndex is the next byte to consume, inputAvailable is how many remain, and
    /// totalIn is the running count.
    /// </summary>
    private int inputIndex = 0;
    private int inputAvailable = 0;
    private long totalIn = 0;
    /// <summary>
    /// Output cursor with the same roles for the destination buffer.
    /// </summary>
    private byte[] outputBuffer;
    private int outputIndex = 0;
    private int outputAvailable = 0;
    private long totalOut = 0;
    private string message;

    [ManagedField]
    internal anx DeflateEngine;
    [ManagedField]
    internal atu InflateEngine;
    internal long Checksum = 0;
    public fnk FlushMode = fnk.Default;
    /// <summary>
    /// Defaults to 15. The Initialize methods that take windowBits overwrite it before building an
    /// engine.
    /// </summary>
    public int WindowBits = 15;
    public dlv PresetDictionary;

    public DeflateStreamState() {
    }

    /// <summary>
    /// Creates the matching engine immediately. A nonzero result from initialisation, or a mode
    /// other than Compress or Decompress, throws CodecException.
    /// </summary>
    public DeflateStreamState(CompressionMode2 mode) {
        if (mode == CompressionMode2.Compress) {
            int result = this.InitializeDeflate();
            if (result != 0)
                throw new CodecException(StringTable.DecodeString(2109630707));
        } else if (mode == CompressionMode2.Decompress) {
            int result = this.InitializeInflate();
            if (result != 0)
                throw new CodecException(StringTable.DecodeString(2109237884));
        } else {
            throw new CodecException(StringTable.DecodeString(2109237633));
        }
    }

    public long GetChecksum() {
        return Checksum;
    }

    public eix GetInputStream() {
        return inputStream;
    }
    public void SetInputStream(eix stream) {
        inputStream = stream;
    }

    public int GetInputIndex() {
        return inputIndex;
    }
    public void SetInputIndex(int index) {
        inputIndex = index;
    }

    public int GetInputAvailable() {
        return inputAvailable;
    }
    public void SetInputAvailable(int count) {
        inputAvailable = count;
    }

    public long GetTotalIn() {
        return totalIn;
    }
    public void SetTotalIn(long total) {
        totalIn = total;
    }

    public byte[] GetOutputBuffer() {
        return outputBuffer;
    }
    public void SetOutputBuffer(byte[] buffer) {
        outputBuffer = buffer;
    }

    public int GetOutputIndex() {
        return outputIndex;
    }
    public void SetOutputIndex(int index) {
        outputIndex = index;
    }

    public int GetOutputAvailable() {
        return outputAvailable;
    }
    public void SetOutputAvailable(int count) {
        outputAvailable = count;
    }
    public long GetTotalOut() {
        return totalOut;
    }
    public void SetTotalOut(long total) {
        totalOut = total;
    }

    public string GetMessage() {
        return message;
    }
    public void SetMessage(string text) {
        message = text;
    }

    public int InitializeInflate() {
        return this.InitializeInflateWindow(WindowBits);
    }

    /// <summary>
    /// Uses the current WindowBits and lets the caller decide whether a header is expected.
    /// </summary>
    public int InitializeInflateRaw(bool expectHeader) {
        return this.StartInflate(WindowBits, expectHeader);
    }

    public int InitializeInflateWindow(int windowBits)
        => StartInflate(windowBits, true);

    /// <summary>
    /// Refuses to start while a deflate engine exists. An existing inflate engine is replaced by
    /// the new one.
    /// </summary>
    public int StartInflate(int windowBits, bool expectHeader) {
        WindowBits = windowBits;

        if (DeflateEngine != null)
            throw new CodecException(StringTable.DecodeString(2109237665));

        InflateEngine = new atu(expectHeader);

        return InflateEngine.okb(this, windowBits);
    }

    public int ContinueInflate(fng flush) {
        if (InflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109237523));

        return InflateEngine.okb(flush);
    }

    /// <summary>
    /// Clears InflateEngine after finishing, which lets a deflate engine be created next.
    /// </summary>
    public int EndInflate() {
        if (InflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109237523));

        var result = InflateEngine.okc();
        InflateEngine = null;
        return result;
    }

    public int FlushInflate() {
        if (InflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109237523));

        return InflateEngine.okd();
    }

    public int InitializeDeflate() {
        return this.CreateDeflateEngine(true);
    }

    /// <summary>
    /// The deflate Initialize variants set FlushMode and WindowBits first, because
    /// CreateDeflateEngine reads both fields.
    /// </summary>
    public int InitializeDeflateFlush(fnk flushMode) {
        FlushMode = flushMode;
        return CreateDeflateEngine(true);
    }
    public int InitializeDeflateRaw(fnk flushMode, bool wantHeader) {
        FlushMode = flushMode;
        return CreateDeflateEngine(wantHeader);
    }

    public int InitializeDeflateLevel(fnk flushMode, int windowBits) {
        FlushMode = flushMode;
        WindowBits = windowBits;
        return CreateDeflateEngine(true);
    }

    public int InitializeDeflateFull(fnk flushMode, int windowBits, bool wantHeader) {
        FlushMode = flushMode;
        WindowBits = windowBits;
        return this.CreateDeflateEngine(wantHeader);
    }

    /// <summary>
    /// Refuses to start while an inflate engine exists, so these methods keep at most one engine
    /// active.
    /// </summary>
    private int CreateDeflateEngine(bool wantHeader) {
        if (InflateEngine != null)
            throw new CodecException(StringTable.DecodeString(2109237515));

        DeflateEngine = new anx();
        DeflateEngine.njx(wantHeader);

        return DeflateEngine.njw(this, FlushMode, WindowBits, PresetDictionary);
    }

    public int ContinueDeflate(fng flush) {
        if (DeflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109630484));

        return DeflateEngine.aqgm(flush);
    }

    /// <summary>
    /// Clears DeflateEngine so the state can be reinitialised in either mode.
    /// </summary>
    public int EndDeflate() {
        if (DeflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109630484));

        var result = DeflateEngine.aqgj();
        DeflateEngine = null;
        return result;
    }

    public void FlushDeflate() {
        if (DeflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109630484));

        DeflateEngine.nke();
    }

    public int DeflateWithDictionary(fnk flushMode, dlv dictionary) {
        if (DeflateEngine == null)
            throw new CodecException(StringTable.DecodeString(2109630484));

        return DeflateEngine.njw(flushMode, dictionary);
    }

    /// <summary>
    /// Routes the bytes to whichever engine is active, checking inflate first. With neither active,
    /// it throws CodecException.
    /// </summary>
    public int ProcessBytes(byte[] data) {
        if (InflateEngine != null)
            return InflateEngine.okb(data);
        if (DeflateEngine != null)
            return DeflateEngine.njw(data);
        throw new CodecException(StringTable.DecodeString(2109237621));
    }

    /// <summary>
    /// Moves pending bytes from the engine's buffer into the output buffer: nhz bytes of nhx,
    /// starting at nhy, limited by the free output space. Example: 10 pending with 4 free copies 4,
    /// which moves nhy forward by 4 and leaves 6 pending and 0 free.
    /// </summary>
    internal void CopyPendingOutput() {
        int count = DeflateEngine.nhz;
        if (count > GetOutputAvailable())
            count = GetOutputAvailable();

        // With nothing pending or no room left, it returns before the bounds checks.
        if (count == 0)
            return;

        // Both start positions must lie inside their arrays and both ranges must fit. Otherwise a
        // CodecException reports the engine buffer length and the pending count.
        if (DeflateEngine.nhx.Length <= DeflateEngine.nhy
                || GetOutputBuffer().Length <= GetOutputIndex()
                || DeflateEngine.nhx.Length < DeflateEngine.nhy + count
                || GetOutputBuffer().Length < GetOutputIndex() + count) {
            throw new CodecException(string.Format(StringTable.DecodeString(2109630476), DeflateEngine.nhx.Length,
                    DeflateEngine.nhz));
        }

        System.Array.Copy(DeflateEngine.nhx, DeflateEngine.nhy, GetOutputBuffer(), GetOutputIndex(), count);
        SetOutputIndex(GetOutputIndex() + count);
        DeflateEngine.nhy += count;
        SetTotalOut(GetTotalOut() + count);
        SetOutputAvailable(GetOutputAvailable() - count);
        DeflateEngine.nhz -= count;
        // Once everything pending is copied, the start resets to 0 so the next pending data begins
        // at the buffer start.
        if (DeflateEngine.nhz == 0)
            DeflateEngine.nhy = 0;
    }

    /// <summary>
    /// Takes up to count bytes from the input stream into buffer at offset, and needs DeflateEngine
    /// to be set. Example: 100 available and count 30 copies 30, leaving 70 available and advancing
    /// inputIndex and totalIn by 30. Zero available returns 0 with no other change.
    /// </summary>
    internal int ReadOutput(byte[] buffer, int offset, int count) {
        int available = GetInputAvailable();

        if (available > count)
            available = count;

        if (available == 0)
            return 0;

        SetInputAvailable(GetInputAvailable() - available);

        // The checksum is updated from the input at the current index before that index advances.
        if (DeflateEngine.aqgi()) {
            Checksum = cce.ugr(Checksum, GetInputStream(), GetInputIndex(), available);
        }

        byte[] chunk = new byte[available];

        GetInputStream().Read(chunk, GetInputIndex(), available);

        System.Buffer.BlockCopy(chunk, 0, buffer, offset, available);

        SetInputIndex(GetInputIndex() + available);
        SetTotalIn(GetTotalIn() + available);

        return available;
    }

}
/// <summary>
/// Settings object holding one list of bindings, exposed to the base class through a getter/setter
/// descriptor.
/// </summary>
internal sealed class ItemListHolder2<T0> : SettingsBase {
    /// <summary>
    /// Null until set through SetItems or the registered descriptor.
    /// </summary>
    private System.Collections.Generic.List<ValueBinding<T0>> items;

    public ItemListHolder2() {
        // Registers the descriptor in the inherited adhe collection. Its setter casts the incoming
        // object, so a value of another type throws InvalidCastException, while null is accepted.
        adhe.Add(new
                BindingDescriptor(() => { return this.GetItems(); },
                (value) => { this.SetItems(
                        (System.Collections.Generic.List<ValueBinding<T0>>)value); },
                typeof(System.Collections.Generic.List<ValueBinding<T0>>), new string[] { StringTable.DecodeString(2109650917),
                StringTable.DecodeString(2109500516) }));
    }

    public System.Collections.Generic.List<ValueBinding<T0>> GetItems() {
        return items;
    }
    public void SetItems(System.Collections.Generic.List<ValueBinding<T0>> value) {
        items = value;
    }
}
internal sealed class PngImageCreator : Aspose.PSD.IImageCreator {

    public PngImageCreator() {
    }

    /// <summary>
    /// Builds a PngImage only when options are PngOptions. For any other options, including null,
    /// it returns null.
    /// </summary>
    public Aspose.PSD.Image Create(Aspose.PSD.StreamContainer stream, Aspose.PSD.ImageOptionsBase options, int width, int height) {
        Aspose.PSD.Image img = null;
        if (options is Aspose.PSD.ImageOptions.PngOptions)
            img = new PngImage(options as Aspose.PSD.ImageOptions.PngOptions, width, height);
        return img;
    }

}
/// <summary>
/// Marker with no data, allowed once per field or property and inherited by subclasses. Here it
/// tags the deflate and inflate engine fields of DeflateStreamState.
/// </summary>
[System.AttributeUsage(
        System.AttributeTargets.Property |
        System.AttributeTargets.Field,
        AllowMultiple = false,
        Inherited = true)]
internal sealed class ManagedFieldAttribute : System.Attribute {
    public ManagedFieldAttribute() {
    }
}
/// <summary>
/// Produces a TTF copy of a source font restricted to a glyph selection, with its character map
/// rewritten to the remapped indices.
/// </summary>
internal class TrueTypeFontSubsetter : ImageConverterBase {
    /// <summary>
    /// Set when ComputeGlyphCount had to add a fallback glyph because the selection was empty.
    /// </summary>
    protected bool NotdefAdded = false;
    protected ReferenceRemapper GlyphSelection;

    public TrueTypeFontSubsetter(LayerBase source)
        : base(source) {
        // Any source other than FontFile is rejected with ParseException4.
        if (sourceImage is not FontFile)
            throw new ParseException4(StringTable.DecodeString(2109588559));
    }

    /// <summary>
    /// A null selection gives the remapper null glyph IDs, the same as the one-argument
    /// CreateRemapper.
    /// </summary>
    public override FontFile Fetch() => this.SubsetGlyphs((System.Collections.Generic.ICollection<uint>)null);

    /// <summary>
    /// The steps run in a fixed order: create the TTF copy, apply resolution, build the selection,
    /// count glyphs, rewrite the character map, copy five tables from the source, then write the
    /// glyph count. The count goes last because it is written into arqi and arqm, two of the tables
    /// the copies fill.
    /// </summary>
    public FontFile SubsetGlyphs(System.Collections.Generic.ICollection<uint> glyphIds) {

        var sourceFont = (FontFile)sourceImage;

        var subsetFont = (FontFile)LayerBase.ung(
                CellKind.TTF, sourceImage, new FlagHolder3(true));

        // A value below 255 in the copy's arqi table is raised to 255; higher values are kept.
        if (subsetFont.mhh().arqi().tvg() < 255)
            subsetFont.mhh().arqi().tvb(255);

        ApplyResolution(subsetFont);

        if (glyphIds != null)
            GlyphSelection = this.CreateRemapper(sourceFont, glyphIds);
        else
            GlyphSelection = this.CreateRemapper(sourceFont);

        // Must run after GlyphSelection is set, since it reads the selection count.
        ushort glyphCount = this.ComputeGlyphCount(subsetFont);

        RemapGlyphIndices(subsetFont);

        this.CopyTable(sourceFont.mhh().arqi(),
                subsetFont.mhh().arqi());
        this.CopyTable(sourceFont.mhh().arqm(),
                subsetFont.mhh().arqm());
        this.CopyTable(sourceFont.mhh().arqh(),
                subsetFont.mhh().arqh());
        this.CopyTable(sourceFont.mhh().arqo(),
                subsetFont.mhh().arqo());
        this.CopyTable(sourceFont.mhh().arqu(),
                subsetFont.mhh().arqu());
        UpdateGlyphCounts(subsetFont, glyphCount);

        return subsetFont;
    }

    private ReferenceRemapper CreateRemapper(FontFile font) => this.CreateRemapper(font, null);

    private ReferenceRemapper CreateRemapper(FontFile font, System.Collections.Generic.ICollection<uint> glyphIds) => new ReferenceRemapper(font, glyphIds);

    /// <summary>
    /// Large selections update the existing map with one InvokeForRange call per index. Otherwise
    /// every existing entry is removed, one new entry is added for the selection's tile width and
    /// height, and each index is mapped into it.
    /// </summary>
    protected void RemapGlyphIndices(FontFile font) {
        var cmap = font.mhh().arql();
        if (GlyphSelection.IsLarge()) {
            foreach (uint index in GlyphSelection.GetIndexList()) {
                var mapped = GlyphSelection.MapIndex(index);
                cmap.InvokeForRange(index, mapped);
            }

            return;
        }

        ResourceBlockStore.ResourceKey[] entries = cmap.GetAllEntries();
        foreach (var entry in entries) {
            cmap.RemoveEntry(entry.gvq(), entry.gvr());
        }

        cmap.AddEntry(GlyphSelection.GetTileWidth(), GlyphSelection.GetTileHeight(), 4);
        CharacterMap[] maps = cmap.GetEntries(GlyphSelection.GetTileWidth(), GlyphSelection.GetTileHeight());

        // Takes the first map for that key, relying on the AddEntry call just made.
        CharacterMap map = maps[0];
        foreach (uint index in GlyphSelection.GetIndexList()) {
            uint mapped = GlyphSelection.MapIndex(index);
            map.kjs(index, mapped);
        }
    }

    /// <summary>
    /// An empty selection yields a font with a single fallback glyph and a count of 1. Otherwise
    /// mhg adds the selection and its result becomes the count.
    /// </summary>
    protected virtual ushort ComputeGlyphCount(FontFile font) {
        font.mhh().arqk().arvh();
        font.mhh().arql().InvokeForOffset(65535u);

        if (GlyphSelection.GetCount() == 0) {
            this.AddNotdefGlyph(font);
            NotdefAdded = true;
            return 1;
        }

        var count = font.mhg(GlyphSelection);
        return count;
    }

    /// <summary>
    /// Acts only when the source has a table set but no arqu table. The metrics are read from the
    /// source and written into the target's arqu.
    /// </summary>
    protected override void ApplyResolution(FontFile target) {
        var sourceFont = (FontFile)sourceImage;

        if (sourceFont.mhh() != null && sourceFont.mhh().arqu() == null) {
            double horizontal, vertical;

            this.ReadResolution(sourceImage, out horizontal, out vertical);
            // Casting to ushort drops the fraction, so 72.9 becomes 72. The vertical value is made
            // positive first.
            target.mhh().arqu().pjx((ushort)horizontal);
            target.mhh().arqu().pjy((ushort)System.Math.Abs(
                    vertical));
        }
    }
    protected override void ReadResolution(IElementWriter element, out double horizontal,
            out double vertical) {
        var font = (FontFile)element;
        FontUtilities.GetMetrics(font, out horizontal, out vertical);
    }
    /// <summary>
    /// Skips silently when the table is missing in either the source or the target.
    /// </summary>
    protected void CopyTable(LazyBlock source, LazyBlock target) {
        if (source == null || target == null) return;

        target.OnLoadFrom(source);
    }
    /// <summary>
    /// Writes the same count into two tables, so callers run it after any step that reloads those
    /// tables.
    /// </summary>
    protected void UpdateGlyphCounts(FontFile font, ushort glyphCount) {
        font.mhh().arqi().tuy(glyphCount);
        font.mhh().arqm().lum(glyphCount);
    }
    /// <summary>
    /// Adds a frame-shaped glyph and maps the fixed code 65535 to its new index.
    /// </summary>
    protected void AddNotdefGlyph(FontFile font) {
        var notdefShape = FontUtilities.CreateFrameShape(
                font);

        var glyphIndex = font.mhg(notdefShape);

        font.mhh().arql().InvokeForRange(65535u,
            glyphIndex);
    }
}
