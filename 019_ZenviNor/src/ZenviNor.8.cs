/*
 * Builds color filters for two-point gradients and for path-based paint. The two-point path checks
 * its inputs, falls back to a single-color renderer in degenerate cases, and otherwise trims and
 * normalizes the color stops before handing them to PatternProcessor. The rest of the file is
 * smaller pieces: a logical/bitwise NOT on a reader's value stack, a push of a 256-entry string
 * table, base bookkeeping for LZW clear, end and first-free codes and the current code width, a
 * plain state holder, and a pipeline step that replaces or combines a matrix on a RenderBridge.
 */
using System;
using System.Collections.Generic;


internal static partial class FlagSet2
{
    /// <summary>
    /// The checks run in a fixed order, and that order matters. Bad points, unusable colors or an
    /// undefined spread mode return null. A single color returns a solid renderer before the
    /// transform and position-count checks run, so a mismatched positions array only throws when
    /// there are two or more colors.
    /// </summary>
    public static ColorTableFilterBase CreateGradient(Vector22[] points, Color3[] colors, float[] positions, SpreadMode spreadMode, FlagSet2.ShaderMatrix matrixMode, AffineMatrix3 transform, bool option)
    {
        if (points == null || points.Length != 2)
        {
            return null;
        }

        Vector22 delta = points[1] - points[0];
        // The difference of the two points must pass cdkv; otherwise no filter is produced.
        if (!delta.cdkv())
        {
            return null;
        }

        if (colors == null || colors.Length == 0 || !Enum.IsDefined(typeof(SpreadMode), spreadMode))
        {
            return null;
        }

        if (colors.Length == 1)
        {
            return new ColorTableRenderer(colors[0]);
        }

        if (!FlagSet2.IsTransformValid(transform))
        {
            return null;
        }

        // Positions are optional, but when given there must be exactly one per color.
        if (positions != null && positions.Length != colors.Length)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922953299));
        }

        SnapshotData snapshot = new SnapshotData();
        snapshot.SetBytes(colors);
        snapshot.SetSegments(points);
        snapshot.SetWeights(positions);
        snapshot.SetSettings(spreadMode);
        snapshot.SetMode(matrixMode);

        // When cdkz of the endpoints passes bzok with the small tolerance 3.0517578E-05, the
        // gradient is treated as having no usable extent and collapses to one color chosen by
        // spread mode.
        if (MathUtil2.bzok(Vector22.cdkz(points[1], points[0]), 3.0517578E-05f))
        {
            return FlagSet2.CreateSingleColorFilter(snapshot);
        }

        // Degenerate three-stop layouts are reduced first, and only then are the stops padded to
        // span 0..1.
        return new PatternProcessor(FlagSet2.NormalizeStops(FlagSet2.RemoveDegenerateStops(snapshot)), option, transform);
    }

    public static ColorTableFilterBase CreateGradient(Vector22[] points, Color3[] colors, float[] positions, SpreadMode spreadMode)
    {
        // A null transform counts as valid in IsTransformValid, so this overload never fails on
        // the transform.
        return FlagSet2.CreateGradient(points, colors, positions, spreadMode, default(FlagSet2.ShaderMatrix), null, true);
    }

    /// <summary>
    /// Only the transform is checked here; all other arguments are passed unvalidated into the
    /// RenderPacket.
    /// </summary>
    public static ColorTableFilterBase CreatePaint(PathGeometry2 path, Vector22 center, Color3[] colors, Color3[] surroundColors, float[] positions, Color3 centerColor, Vector22 focusScale, SpreadMode spreadModeX, SpreadMode spreadModeY, AffineMatrix3 transform)
    {
        if (!FlagSet2.IsTransformValid(transform))
        {
            return null;
        }

        RenderPacket packet = new RenderPacket(path, center, colors, surroundColors, positions, centerColor, focusScale, spreadModeX, spreadModeY);
        return new GradientBrushFactory(packet, transform);
    }

    /// <summary>
    /// A null transform is accepted. A transform whose cdmz(null) returns false, or that throws
    /// NotImplementedException, is rejected. Any other exception propagates to the caller.
    /// </summary>
    private static bool IsTransformValid(AffineMatrix3 transform)
    {
        if (transform != null)
        {
            try
            {
                if (!transform.cdmz(null))
                {
                    return false;
                }
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }
        return true;
    }

    private static ColorTableFilterBase CreateSingleColorFilter(SnapshotData snapshot)
    {
        // A spread mode outside the four cases listed falls through and returns null.
        switch (snapshot.GetSettings())
        {
            case SpreadMode.Repeat:
            case SpreadMode.Mirror:
                // Repeating or mirrored patterns tile the whole range, so their area-weighted mean
                // color stands in for the gradient.
                return new ColorTableRenderer(FlagSet2.ComputeAverageColor(snapshot));

            case SpreadMode.Clamp:
            case SpreadMode.Decal:
                // Clamp and Decal use the last color only.
                return new ColorTableRenderer(snapshot.GetBytes()[snapshot.GetBytes().Length - 1]);
        }

        return null;
    }

    /// <summary>
    /// Integrates the stops with the trapezoid rule over 0..1. Without positions, each of the n-1
    /// segments is weighted 0.5/(n-1). With positions, each segment is weighted 0.5 times its
    /// width, and the end colors are extended over any uncovered margins. Example: two colors A and
    /// B at 0.25 and 0.75 give (A+B)*0.5*0.5 + A*0.25 + B*0.25 = 0.5A + 0.5B. At least two colors
    /// are expected here.
    /// </summary>
    private static Color3 ComputeAverageColor(SnapshotData snapshot)
    {
        int num = snapshot.GetBytes().Length;
        float num2 = (snapshot.GetWeights() == null) ? (0.5f / (float)(num - 1)) : 0.5f;
        FloatColor sum = new FloatColor(0f);

        for (int i = 0; i < num - 1; i++)
        {
            FloatColor rhs = FlagSet2.ToFloatColor(snapshot.GetBytes()[i]);
            FloatColor rhs2 = FlagSet2.ToFloatColor(snapshot.GetBytes()[i + 1]);
            // A segment width of 1 pairs with the 0.5/(n-1) factor above, so that evenly spaced
            // stops add up to full weight.
            float num3 = (snapshot.GetWeights() == null) ? 1f : (snapshot.GetWeights()[i + 1] - snapshot.GetWeights()[i]);
            sum += (rhs2 + rhs) * num2 * num3;
        }

        if (snapshot.GetWeights() != null)
        {
            if (snapshot.GetWeights()[0] > 0f)
            {
                FloatColor rhs3 = FlagSet2.ToFloatColor(snapshot.GetBytes()[0]);
                sum += rhs3 * snapshot.GetWeights()[0];
            }

            // This branch and the one above it cover the gaps before the first stop and after the
            // last stop, each filled with that end's color.
            if (snapshot.GetWeights()[num - 1] < 1f)
            {
                FloatColor rhs4 = FlagSet2.ToFloatColor(snapshot.GetBytes()[num - 1]);
                sum += rhs4 * (1f - snapshot.GetWeights()[num - 1]);
            }
        }

        return FlagSet2.ToColor(sum);
    }

    private static FloatColor ToFloatColor(Color3 color)
    {
        // The FloatColor channels are built in alpha, red, green, blue order.
        return new FloatColor(color.GetAlpha(), color.GetRed(), (float)color.GetGreen(), (float)color.GetBlue());
    }

    private static Color3 ToColor(FloatColor color)
    {
        return color.ToByteColor(false, true);
    }

    /// <summary>
    /// Only three-stop layouts are touched. Positions matching bzol against 0, 0, 1 with tolerance
    /// 0.00024414062 drop the first stop. Positions matching 0, 1, 1 drop the last stop. Either
    /// drop happens only under Repeat or Mirror, or when the two coincident stops have the same
    /// color. Any other layout is returned as is.
    /// </summary>
    private static SnapshotData RemoveDegenerateStops(SnapshotData snapshot)
    {
        if (snapshot.GetWeights() == null || snapshot.GetWeights().Length != 3)
        {
            return snapshot;
        }

        if (MathUtil2.bzol(snapshot.GetWeights()[0], 0f, 0.00024414062f) && MathUtil2.bzol(snapshot.GetWeights()[1], 0f, 0.00024414062f) && MathUtil2.bzol(snapshot.GetWeights()[2], 1f, 0.00024414062f))
        {
            // Under Clamp or Decal, two different colors at the same position would form a hard
            // edge, so the stop is kept unless those colors match.
            if (snapshot.GetSettings() == SpreadMode.Repeat || snapshot.GetSettings() == SpreadMode.Mirror || snapshot.GetBytes()[0] == snapshot.GetBytes()[1])
            {
                SnapshotData result = new SnapshotData(snapshot);
                result.SetBytes(new Color3[]
                {
                    snapshot.GetBytes()[1],
                    snapshot.GetBytes()[2]
                });
                result.SetWeights(new float[]
                {
                    snapshot.GetWeights()[1],
                    snapshot.GetWeights()[2]
                });
                return result;
            }
        }
        else if (MathUtil2.bzol(snapshot.GetWeights()[0], 0f, 0.00024414062f) && MathUtil2.bzol(snapshot.GetWeights()[1], 1f, 0.00024414062f) && MathUtil2.bzol(snapshot.GetWeights()[2], 1f, 0.00024414062f) && (snapshot.GetSettings() == SpreadMode.Repeat || snapshot.GetSettings() == SpreadMode.Mirror || snapshot.GetBytes()[1] == snapshot.GetBytes()[2]))
        {
            // For positions like 0, 1, 1 the two stops at 1 collapse, keeping stops 0 and 1.
            SnapshotData result = new SnapshotData(snapshot);
            result.SetBytes(new Color3[]
            {
                snapshot.GetBytes()[0],
                snapshot.GetBytes()[1]
            });
            result.SetWeights(new float[]
            {
                snapshot.GetWeights()[0],
                snapshot.GetWeights()[1]
            });
            return result;
        }

        return snapshot;
    }

    /// <summary>
    /// Pads the stops so they start at 0 and end at 1, and keeps each position no lower than the
    /// previous one. Example: positions 0.25, 0.75 become 0, 0.25, 0.75, 1. The gaps 0.25, 0.5,
    /// 0.25 differ, so the positions are kept. Positions 0, 0.5, 1 have equal gaps, and the weights
    /// become null.
    /// </summary>
    private static SnapshotData NormalizeStops(SnapshotData snapshot)
    {
        if (snapshot.GetWeights() == null)
        {
            return snapshot;
        }

        SnapshotData result = new SnapshotData(snapshot);
        List<Color3> list = new List<Color3>(result.GetBytes());
        List<float> list2 = new List<float>(result.GetWeights());
        // These use exact comparisons: a first position of 0.0001 still gets an extra stop at 0
        // with the first color repeated.
        bool flag = snapshot.GetWeights()[0] != 0f;
        bool flag2 = snapshot.GetWeights()[snapshot.GetWeights().Length - 1] != 1f;
        if (flag)
        {
            list.Insert(0, list[0]);
            list2.Insert(0, 0f);
        }

        if (flag2)
        {
            list.Add(list[list.Count - 1]);
            list2.Add(1f);
        }

        // The reference gap is measured after padding, from 0 to the second position; the first
        // position is always exactly 0 here.
        bool flag3 = true;
        float num = 0f;
        float num2 = list2[1] - num;
        for (int i = 1; i < list2.Count; i++)
        {
            // Each position passes through bzot together with the previous stored position and 1,
            // and the result becomes the new previous position.
            float num3 = MathUtil2.bzot(list2[i], num, 1f);
            flag3 &= MathUtil2.bzol(num2, num3 - num, 0.00024414062f);
            list2[i] = (num = num3);
        }

        result.SetBytes(list.ToArray());
        result.SetWeights(list2.ToArray());
        // Evenly spaced stops are stored as null weights, the same form ComputeAverageColor and
        // the other null-weight paths take for evenly spread colors.
        if (flag3)
        {
            result.SetWeights(null);
        }
        return result;
    }
}

internal sealed class UnaryNotOperation : NamedReference
{
    /// <summary>
    /// With no reader nothing happens. Otherwise the top item is popped and replaced by its
    /// negation: a logical NOT for booleans, a bitwise complement for numbers. An unsupported type
    /// throws after the operand has already been popped.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        if (reader.GetItemCount() < 1)
        {
            throw new Exception(ResourceStrings2.GetString(-923438329));
        }

        TypedValue operand = reader.PopItem();
        if (operand is BooleanValue)
        {
            reader.PushItem(new BooleanValue(!((BooleanValue)operand).GetValue()));
            return;
        }

        if (operand is NumericValue2)
        {
            reader.PushItem(new NumericValue2(~((NumericValue2)operand).GetValue()));
            return;
        }

        throw new Exception(ResourceStrings2.GetString(-923438329));
    }
}

/// <summary>
/// Pushes a fresh 256-element ArrayValue of strings looked up by id. Entries that share an id hold
/// the same string.
/// </summary>
internal sealed class ByteLookupTable : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }

        int[] ids = new int[]
        {
            -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290,
            -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290,
            -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290,
            -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290,
            -923455288, -923455268, -923455313, -923455312, -923455345, -923455342, -923455388, -923454668,
            -923455422, -923455406, -923455455, -923455438, -923455481, -923448263, -923455458, -923455007,
            -923454987, -923454982, -923455040, -923455018, -923455014, -923455057, -923455052, -923455046,
            -923455090, -923455086, -923455129, -923455125, -923455109, -923455168, -923455148, -923455194,
            -923300957, -923306869, -923277291, -923301322, -923455177, -923320014, -923330711, -923316585,
            -923394467, -923331013, -923455169, -923455225, -923300909, -923394475, -923338889, -923455217,
            -923398659, -923455209, -923455201, -923454745, -923324919, -923454737, -923394515, -923454729,
            -923316904, -923454721, -923394491, -923454777, -923454763, -923454811, -923454798, -923454848,
            -923454684, -923394499, -923392289, -923349898, -923349890, -923454877, -923399063, -923336163,
            -923394523, -923305516, -923454869, -923332529, -923305508, -923292522, -923454861, -923459616,
            -923300901, -923454853, -923392297, -923338919, -923305564, -923454909, -923394507, -923454901,
            -923320733, -923301314, -923394483, -923454893, -923454941, -923454935, -923454920, -923455290,
            -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290,
            -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290, -923455290,
            -923448773, -923454817, -923454098, -923454578, -923454270, -923453986, -923448631, -923448789,
            -923454459, -923455290, -923447559, -923454172, -923455290, -923448531, -923447884, -923448653,
            -923455288, -923454361, -923454346, -923454341, -923454388, -923454371, -923454429, -923454413,
            -923454459, -923353444, -923454442, -923453980, -923453968, -923455477, -923454001, -923453986,
            -923454047, -923454028, -923454076, -923454062, -923454098, -923454094, -923454087, -923454135,
            -923454172, -923454154, -923454204, -923454191, -923453716, -923453701, -923453747, -923453735,
            -923453770, -923453767, -923453812, -923453798, -923453843, -923453827, -923453887, -923453880,
            -923453863, -923453908, -923453889, -923453939, -923453923, -923453472, -923453453, -923453503,
            -923453487, -923453529, -923453526, -923453507, -923453568, -923453538, -923453599, -923453583,
            -923453630, -923453611, -923453608, -923453653, -923453639, -923453687, -923453668, -923449120,
            -923449089, -923449150, -923449131, -923449181, -923449162, -923449210, -923449206, -923449199,
            -923449246, -923449227, -923449224, -923449258, -923449306, -923449303, -923449284, -923449334,
            -923449318, -923448864, -923448845, -923448890, -923448887, -923448921, -923448918, -923448902,
            -923448947, -923448944, -923448989, -923448970, -923449020, -923449004, -923449049, -923449045
        };

        // The ids array supplies exactly 256 entries, one per table slot.
        TypedValue[] table = new TypedValue[256];
        for (int i = 0; i < table.Length; i++)
        {
            table[i] = new StringValue2(ResourceStrings2.GetString(ids[i]));
        }

        reader.PushItem(new ArrayValue(table));
    }
}

/// <summary>
/// Holds the fixed LZW codes derived from the minimum code size, together with the current code
/// width and a code value that derived classes recompute. Widths are always kept between 2 and 12
/// bits.
/// </summary>
internal abstract class LzwCodeTable
{
    private readonly int minCodeSize;
    private readonly int clearCode;
    private readonly int endCode;
    private readonly int firstFreeCode;
    private readonly BitWriter3 bitWriter;
    private int codeSize;
    private int code;

    /// <summary>
    /// Effectively only a = 2..8 is accepted. A value of 1 is first raised to 2 in minCodeSize but
    /// is then rejected by the a &lt; 2 check. Example: a = 8 gives codeSize 9, clear code 256, end
    /// code 257 and first free code 258.
    /// </summary>
    protected LzwCodeTable(int a, BitWriter3 b)
    {
        if (a > 8)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322639), ResourceStrings2.GetString(-923322682));
        }

        if (a < 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322690), ResourceStrings2.GetString(-923322749));
        }

        this.minCodeSize = a;
        if (this.minCodeSize == 1)
        {
            this.minCodeSize = 2;
        }

        if (a + 1 > 12)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322758), string.Format(ResourceStrings2.GetString(-923322801), new object[]
            {
                12
            }));
        }

        if (a < 2)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322428), ResourceStrings2.GetString(-923322423));
        }

        this.codeSize = a + 1;
        this.clearCode = 1 << a;
        this.endCode = this.clearCode + 1;
        this.firstFreeCode = this.endCode + 1;
        this.bitWriter = b;
    }

    public BitWriter3 GetBitWriter()
    {
        return this.bitWriter;
    }

    public int GetEndCode()
    {
        return this.endCode;
    }

    public int GetClearCode()
    {
        return this.clearCode;
    }

    public int GetFirstFreeCode()
    {
        return this.firstFreeCode;
    }

    public int GetMinCodeSize()
    {
        return this.minCodeSize;
    }

    protected int GetCodeSize()
    {
        return this.codeSize;
    }

    /// <summary>
    /// OnCodeSizeChanged fires only when the width actually changes, so setting the same width
    /// twice triggers no callback.
    /// </summary>
    protected void SetCodeSize(int a)
    {
        if (a > 12)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322481), string.Format(ResourceStrings2.GetString(-923322801), new object[]
            {
                12
            }));
        }

        if (a < 2)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923322476), ResourceStrings2.GetString(-923322423));
        }

        if (this.codeSize != a)
        {
            this.codeSize = a;
            this.OnCodeSizeChanged();
        }
    }

    protected int GetCode()
    {
        return this.code;
    }

    /// <summary>
    /// The code becomes ComputeCodeMask of the codes remaining at the current width. Example: width
    /// 9 with first free code 258 gives 512 - 258 = 254 before any override.
    /// </summary>
    protected void UpdateCode()
    {
        this.code = this.ComputeCodeMask((1 << this.GetCodeSize()) - this.GetFirstFreeCode());
    }

    /// <summary>
    /// Sets the width to one more than the minimum, capped at 12, and recomputes the code in the
    /// same way as UpdateCode.
    /// </summary>
    protected void ResetWithLargerCodeSize()
    {
        int num = this.minCodeSize + 1;
        if (num > 12)
        {
            num = 12;
        }

        this.SetCodeSize(num);
        this.code = this.ComputeCodeMask((1 << this.GetCodeSize()) - this.GetFirstFreeCode());
    }

    /// <summary>
    /// Returns its input unchanged by default; subclasses may override it to transform the
    /// remaining-code count.
    /// </summary>
    protected virtual int ComputeCodeMask(int a)
    {
        return a;
    }

    /// <summary>
    /// At the 12-bit cap the width stays the same, so no change callback fires, but the code is
    /// still recomputed.
    /// </summary>
    protected void GrowCodeSize()
    {
        int num = this.codeSize + 1;
        if (num > 12)
        {
            num = 12;
        }

        this.SetCodeSize(num);
        this.code = this.ComputeCodeMask((1 << this.GetCodeSize()) - this.GetFirstFreeCode());
    }

    protected virtual void OnCodeSizeChanged()
    {
    }
}

/// <summary>
/// The setters store values exactly as given, with no range checks or links between fields.
/// </summary>
internal sealed class ScanState
{
    private bool enabled;
    private bool visible;
    private int index;
    private int width;
    private int limit;

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool a)
    {
        this.enabled = a;
    }

    public bool GetVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool a)
    {
        this.visible = a;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int a)
    {
        this.index = a;
    }

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int a)
    {
        this.width = a;
    }

    public int GetLimit()
    {
        return this.limit;
    }

    public void SetLimit(int a)
    {
        this.limit = a;
    }
}

internal sealed class PrependPipelineStep : PipelineStep
{
    private AffineMatrix7 source;
    private BlendMode5 filter;
    private InsertMode order;

    /// <summary>
    /// The source matrix is copy-constructed and the filter is copied, but the order is always set
    /// to Prepend, whatever the other step's order was.
    /// </summary>
    public PrependPipelineStep(PrependPipelineStep other)
    {
        this.SetSource(new AffineMatrix7(other.GetSource()));
        this.SetFilter(other.GetFilter());
        this.SetOrder(InsertMode.Prepend);
    }

    public AffineMatrix7 GetSource()
    {
        return this.source;
    }

    public void SetSource(AffineMatrix7 a)
    {
        this.source = a;
    }

    public BlendMode5 GetFilter()
    {
        return this.filter;
    }

    public void SetFilter(BlendMode5 a)
    {
        this.filter = a;
    }

    public InsertMode GetOrder()
    {
        return this.order;
    }

    public void SetOrder(InsertMode a)
    {
        this.order = a;
    }

    /// <summary>
    /// The source is converted through CadColorConverter.ToRectangle. Fill disposes the bridge's
    /// current target and installs the converted matrix in its place. Every other filter passes the
    /// matrix to Show with the stored order.
    /// </summary>
    protected override void Render(RasterCanvas a, RasterImage3 b, RenderBridge c)
    {
        AffineMatrix8 matrix = CadColorConverter.ToRectangle(this.GetSource());
        if (this.GetFilter() == BlendMode5.Fill)
        {
            c.GetTarget().Dispose();
            c.SetTarget(matrix);
            return;
        }

        // The cast maps InsertMode to MatrixOrder by underlying value, so the two enums must keep
        // matching numbers.
        c.Show(matrix, (MatrixOrder)this.GetOrder());
    }
}
