/// <summary>
/// Shades spans of pixels with a color gradient laid along the two points in a SnapshotData.
/// PatternProcessor only holds the snapshot and the pixel-center choice, and CreateStage builds a
/// PatternStage for each input. The stage constructor works out the opaque flag, whether colors
/// take the premultiplied path, and a dstToUnit matrix built from the inverse matrix and
/// PointsToUnitMatrix. ShadeSpan picks rounding biases and calls Shade. Shade maps the span's first
/// pixel, tiles the position by spread mode and walks a GradientStopCursor over the segments from
/// WrapSegmentBuilder, filling each run with a flat color or a ramp.
/// </summary>
internal sealed class PatternProcessor : ColorTableFilterBase
{
    private bool offsetToPixelCenter;

    private SnapshotData snapshot;

    /// <summary>
    /// localMatrix may be left null; it is passed to the base class unchanged.
    /// </summary>
    public PatternProcessor(SnapshotData snapshot, bool offsetToPixelCenter, AffineMatrix3 localMatrix = null)
        : base(localMatrix)
    {
        this.offsetToPixelCenter = offsetToPixelCenter;
        this.snapshot = snapshot;
    }

    /// <summary>
    /// A new stage is made for every input, so per-draw state such as the paint alpha lives in the
    /// stage and not here.
    /// </summary>
    protected override ColorTableFilterBase.ColorTableFilterResult CreateStage(ColorTableFilterBase.ColorTableFilterInput input)
    {
        return new PatternProcessor.PatternStage(this, input, offsetToPixelCenter);
    }

    internal sealed class PatternStage : ColorTableFilterBase.ColorTableFilterResult
    {
        private SnapshotData snapshot;

        private bool offsetToPixelCenter;

        /// <summary>
        /// Holds Opaque only when every snapshot color and the paint have alpha 255.
        /// </summary>
        private ColorOutput flags;

        private WrapSegmentBuilder segmentBuilder;

        /// <summary>
        /// True when the snapshot asks for premultiplied interpolation or all of its colors are
        /// opaque; it selects ShadeSpan's bias and conversion path.
        /// </summary>
        private bool premulOrOpaque;

        /// <summary>
        /// Maps device coordinates into gradient space, whose x coordinate is the gradient
        /// position; mapper is the point-mapping function taken from it.
        /// </summary>
        private AffineMatrix3 dstToUnit;

        private AffineMatrix3.Transform2 mapper;

        public override ColorOutput GetFlags()
        {
            return flags;
        }

        public PatternStage(PatternProcessor owner, ColorTableFilterBase.ColorTableFilterInput input, bool offsetToPixelCenter)
            : base(owner, input)
        {
            this.offsetToPixelCenter = offsetToPixelCenter;
            snapshot = owner.snapshot;
            flags = default(ColorOutput);
            bool allOpaque = true;
            // Any color with alpha below 255 makes allOpaque false; an empty color array leaves it
            // true.
            for (int index = 0; index < snapshot.GetBytes().Length; index++)
            {
                allOpaque = allOpaque && snapshot.GetBytes()[index].GetAlpha() == 255;
            }
            if (allOpaque && input.Paint.GetAlpha() == 255)
            {
                flags |= ColorOutput.Opaque;
            }
            bool interpolateInPremul = (snapshot.GetMode() & ShaderMatrix.InterpolateInPremul) == ShaderMatrix.InterpolateInPremul;
            // Paint alpha is not part of this test, so a translucent paint over opaque colors
            // still takes the premultiplied-or-opaque path even though it is not flagged Opaque.
            premulOrOpaque = interpolateInPremul | allOpaque;
            AffineMatrix3 inverse = new AffineMatrix3();
            owner.ComputeInverseMatrix(input, inverse);
            AffineMatrix3 unitMatrix = PointsToUnitMatrix(snapshot.GetSegments());
            dstToUnit = new AffineMatrix3();
            dstToUnit.SetConcat(unitMatrix, inverse);
            mapper = dstToUnit.GetMapper();
            // A negative x scale means the gradient position falls as x grows; the segment builder
            // receives this through reversed.
            bool reversed = global::System.Math.Sign(dstToUnit.GetScaleX()) == -1;
            // 0.003921569 is about 1/255, which turns the paint's 0 to 255 alpha into a 0 to 1
            // factor; 255 gives about 1.0 and 128 about 0.502.
            segmentBuilder = new WrapSegmentBuilder(snapshot, premulOrOpaque, input.Paint.GetAlpha() * 0.003921569f, reversed);
        }

        public override void ShadeSpan(int x, int y, int[] destination, int offset, int count)
        {
            float bias0 = 0f;
            float bias1 = 0f;
            // On the premultiplied-or-opaque path, each channel gets 0.5 added before
            // ToArgbInt(false). On the other path the biases stay zero, and FillRamp's GetBias
            // drops them anyway because convert is true.
            if (premulOrOpaque)
            {
                bias0 += 0.5f;
                bias1 += 0.5f;
                Shade(x, y, destination, offset, count, bias0, bias1, false);
            }
            else
            {
                bias0 *= 0.003921569f;
                bias1 *= 0.003921569f;
                Shade(x, y, destination, offset, count, bias0, bias1, true);
            }
        }

        /// <summary>
        /// Folds a raw gradient position by spread mode: Repeat into [0, 1), Mirror into [0, 2),
        /// Clamp and Decal unchanged, and any other mode to 0.
        /// </summary>
        private static float TileCoordinate(float value, SpreadMode mode)
        {
            switch (mode)
            {
                case SpreadMode.Repeat:
                    return RepeatTile(value);
                case SpreadMode.Mirror:
                    return MirrorTile(value);
                case SpreadMode.Clamp:
                case SpreadMode.Decal:
                    return ClampTile(value);
                default:
                    return 0f;
            }
        }

        private static float RepeatTile(float value)
        {
            // Non-finite input becomes 0, and a negative result is shifted up by one, so -0.25
            // becomes 0.75. The cap matters for tiny negatives such as -1e-9, whose sum with 1
            // rounds to 1 in float; it keeps them just below 1.
            float result = MathUtil2.IsFinite(value) ? MathUtil2.Fraction(value) : 0f;
            if (result < 0f)
            {
                result = global::System.Math.Min(result + 1f, 0.99999994f);
            }
            return result;
        }

        private static float MirrorTile(float value)
        {
            // The same idea with period 2: -0.5 % 2 is -0.5, which becomes 1.5, and the cap keeps
            // the result just below 2.
            float result = MathUtil2.IsFinite(value) ? value % 2f : 0f;
            if (result < 0f)
            {
                result = global::System.Math.Min(result + 2f, 1.9999999f);
            }
            return result;
        }

        private static float ClampTile(float value)
        {
            return value;
        }

        /// <summary>
        /// Biases apply only on the unconverted path; when convert is true a zero color is used in
        /// their place.
        /// </summary>
        private static FloatColor GetBias(FloatColor bias, bool zero)
        {
            if (zero)
            {
                return new FloatColor(0f);
            }
            return bias;
        }

        /// <summary>
        /// Writes count colors starting at start and stepping by delta per pixel. Four
        /// accumulators, one delta apart, each advance by 4·delta per pass. bias0 lands on even
        /// pixels counted from offset and bias1 on odd ones; a count of zero writes nothing.
        /// </summary>
        private static void FillRamp(FloatColor start, FloatColor delta, int[] destination, int offset, int count, FloatColor bias0, FloatColor bias1, bool convert)
        {
            FloatColor delta2 = delta + delta;
            FloatColor delta4 = delta2 + delta2;
            FloatColor color0 = start + GetBias(bias0, convert);
            FloatColor color1 = start + delta + GetBias(bias1, convert);
            FloatColor color2 = color0 + delta2;
            FloatColor color3 = color1 + delta2;
            while (count >= 4)
            {
                destination[offset] = color0.ToArgbInt(convert);
                destination[offset + 1] = color1.ToArgbInt(convert);
                destination[offset + 2] = color2.ToArgbInt(convert);
                destination[offset + 3] = color3.ToArgbInt(convert);
                offset += 4;
                color0 += delta4;
                color1 += delta4;
                color2 += delta4;
                color3 += delta4;
                count -= 4;
            }
            // These lines handle the last 0 to 3 pixels. For example, count 7 writes four pixels
            // in the loop and two here, and color0, moved on by 2·delta, supplies the seventh
            // below.
            if ((count & 2) > 0)
            {
                destination[offset] = color0.ToArgbInt(convert);
                destination[offset + 1] = color1.ToArgbInt(convert);
                offset += 2;
                color0 += delta2;
            }
            if ((count & 1) > 0)
            {
                destination[offset] = color0.ToArgbInt(convert);
            }
        }

        /// <summary>
        /// Builds the matrix that sends points[0] to the origin and points[1] to (1, 0). It rotates
        /// about points[0] by the negative of the segment's angle, moves points[0] to the origin
        /// and scales by 1/length. For example, points (0,0) and (2,0) give length 2 and a pure
        /// scale of 0.5, so (2,0) maps to (1,0). Coincident points give inverseLength 0 instead of
        /// a division by zero.
        /// </summary>
        private static AffineMatrix3 PointsToUnitMatrix(Vector22[] points)
        {
            Vector22 vector = points[1] - points[0];
            float length = Vector22.Length(vector.X, vector.Y);
            float inverseLength = length != 0f ? 1f / length : 0f;
            vector.Scale(inverseLength);
            AffineMatrix3 result = new AffineMatrix3();
            result.SetSinCos(-vector.Y, vector.X, points[0].X, points[0].Y);
            result.PostTranslate(-points[0].X, -points[0].Y);
            result.PostScale(inverseLength, inverseLength);
            return result;
        }

        private void Shade(int x, int y, int[] destination, int offset, int count, float bias0, float bias1, bool convert)
        {
            Vector22 point = default(Vector22);
            // Sampling at pixel centers adds 0.5 to both coordinates before mapping. Only the
            // span's first pixel is mapped; the rest follow from step.
            float center = offsetToPixelCenter ? 0.5f : 0f;
            mapper.Invoke(dstToUnit, x + center, y + center, ref point);
            float position = TileCoordinate(point.X, snapshot.GetSettings());
            // For an affine map, the change in gradient position per one-pixel step in x is the x
            // scale. Step times count, rounded, is the span's total travel, which is handed to the
            // cursor.
            float step = dstToUnit.GetScaleX();
            GradientStopCursor cursor = new GradientStopCursor(snapshot.GetSettings(), segmentBuilder, segmentBuilder.FindSegment(position), position, step, MathUtil2.RoundToInt(step * count));
            FloatColor biasColor0 = new FloatColor(bias0);
            FloatColor biasColor1 = new FloatColor(bias1);
            int index = offset;
            while (count > 0)
            {
                float remaining = cursor.GetRemaining() + 1f;
                // Each run is the cursor's remaining amount plus one, floored when sampling
                // centers and otherwise rounded half away from zero, then capped at count. For
                // example, remaining 2.5 gives 3.5, so the run is 3 with centers and 4 without.
                // Positive infinity becomes int.MaxValue rather than overflowing the cast.
                int run = global::System.Math.Min(offsetToPixelCenter ? MathUtil2.FloorToInt(remaining) : float.IsPositiveInfinity(remaining) ? int.MaxValue : (int)global::System.Math.Round((double)remaining, global::System.MidpointRounding.AwayFromZero), count);
                // Once the cursor is done, the run is one constant color; otherwise FillRamp
                // interpolates from the cursor's color using its per-pixel velocity.
                if (cursor.IsDone())
                {
                    for (int i = 0; i < run; i++)
                    {
                        destination[index + i] = cursor.GetPosition().ToArgbInt(convert);
                    }
                }
                else
                {
                    FillRamp(cursor.GetPosition(), cursor.GetVelocity(), destination, index, run, biasColor0, biasColor1, convert);
                }
                // Advancing the cursor by the same run as index and count keeps all three in step,
                // so each destination slot is written once.
                cursor.Advance(run);
                count -= run;
                index += run;
            }
        }
    }
}
