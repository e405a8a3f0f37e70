using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

#region FrameEntry

/// <summary>
/// DICOM image frame storage stream description.
/// </summary>
[Configuration(FormatKind.Explicit)]
internal sealed class FrameEntry : IDisposable
{
    private long startOffset;
    private long endOffset;
    private object payload;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameEntry"/> class with default parameters.
    /// </summary>
    public FrameEntry()
    {
    }

    /// <summary>
    /// Gets or sets position of the first byte of the stream.
    /// </summary>
    [Serialized]
    public long StartOffset
    {
        get { return startOffset; }
        set { startOffset = value; }
    }

    /// <summary>
    /// Gets or sets position of the last byte of the stream.
    /// </summary>
    [Serialized]
    public long EndOffset
    {
        get { return endOffset; }
        set { endOffset = value; }
    }

    /// <summary>
    /// Gets or sets stream of the frame.
    /// </summary>
    [Serialized]
    public object Payload
    {
        get { return payload; }
        set { payload = value; }
    }

    /// <summary>
    /// Release all resources used by this instance.
    /// </summary>
    public void Dispose()
    {
        // Disposes the payload's elements when it is a sequence, then the payload itself, then
        // clears it, so a second call does nothing.
        if (Payload == null)
        {
            return;
        }

        var stream = Payload as System.Collections.IEnumerable;
        IDisposable disposable;
        if (stream != null)
        {
            foreach (var s in stream)
            {
                disposable = s as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        disposable = Payload as IDisposable;
        
        if (disposable != null)
        {
            disposable.Dispose();
        }

        Payload = null;
    }
}
#endregion [FrameEntry]

internal sealed class DefaultOptions : EncodedNameList
{
    public DefaultOptions()
    {
    }
}

/// <summary>
/// Represents graphics path based on Bézier curve (quadratic).
/// </summary>
internal sealed class QuadraticBezier : BezierGeometry
{
    /// <summary>
    /// Start point of the curve.
    /// </summary>
    [Serialized] public PointF Start;

    /// <summary>
    /// Control point of the curve.
    /// </summary>
    [Serialized] public PointF Control;

    /// <summary>
    /// End point of the curve.
    /// </summary>
    [Serialized] public PointF End;

    /// <summary>
    /// Counts calls to Refine across all instances; the increment is not synchronized.
    /// </summary>
    internal static int evaluationCount;

    /// <summary>
    /// Initialize an instance of the <see cref="QuadraticBezier"/> class.
    /// </summary>
    [DefaultConstructor]
    public QuadraticBezier()
    {
        Start = default(PointF);
        Control = default(PointF);
        End = default(PointF);
    }

    /// <summary>
    /// Constructs the curve.
    /// </summary>
    /// <param name="p1X">X Start point.</param>
    /// <param name="p1Y">Y Start point.</param>
    /// <param name="ctrlX">X Control point.</param>
    /// <param name="ctrlY">Y Control point.</param>
    /// <param name="p2X">X End point.</param>
    /// <param name="p2Y">Y End point.</param>
    public QuadraticBezier(float p1X, float p1Y, float ctrlX, float ctrlY, float p2X, float p2Y)
    {
        Start = new PointF(p1X, p1Y);
        Control = new PointF(ctrlX, ctrlY);
        End = new PointF(p2X, p2Y);
    }

    /// <summary>
    /// Constructs the curve.
    /// </summary>
    /// <param name="p1">Start point.</param>
    /// <param name="ctrl">Control point.</param>
    /// <param name="p2">End point.</param>
    public QuadraticBezier(PointF p1, PointF ctrl, PointF p2)
    {
        Start = p1;
        Control = ctrl;
        End = p2;
    }

    /// <summary>
    /// Returns a copy of the curve.
    /// </summary>
    /// <returns>The copy of the curve.</returns>
    public object Clone()
    {
        return new QuadraticBezier(new PointF(Start.X, Start.Y), new PointF(Control.X, Control.Y), new PointF(End.X, End.Y));
    }

    /// <summary>
    /// Returns a reverted copy of the curve.
    /// </summary>
    /// <returns>The reverted copy of the curve.</returns>
    public BezierGeometry Reverse()
    {
        return new QuadraticBezier(new PointF(End.X, End.Y), new PointF(Control.X, Control.Y), new PointF(Start.X, Start.Y));
    }

    /// <summary>
    /// Gets the minimum coordinate of the curve by X-axis.
    /// </summary>
    public float MinX()
    {
        float[] tarr = new float[2];
        GetAxisExtent(Start.X, Control.X, End.X, tarr);
        return tarr[0];
    }

    /// <summary>
    /// Gets the maximum coordinate of the curve by X-axis.
    /// </summary>
    public float MaxX()
    {
        float[] tarr = new float[2];
        GetAxisExtent(Start.X, Control.X, End.X, tarr);
        return tarr[1];
    }

    /// <summary>
    /// Gets the minimum coordinate of the curve by Y-axis.
    /// </summary>
    public float MinY()
    {
        float[] tarr = new float[2];
        GetAxisExtent(Start.Y, Control.Y, End.Y, tarr);
        return tarr[0];
    }

    /// <summary>
    /// Gets the maximum coordinate of the curve by Y-axis.
    /// </summary>
    public float MaxY()
    {
        float[] tarr = new float[2];
        GetAxisExtent(Start.Y, Control.Y, End.Y, tarr);
        return tarr[1];
    }

    /// <summary>
    /// Returns the specified derivative for the specified point.
    /// </summary>
    /// <param name="tn">The specified point.</param>
    public PointF Derivative(float tn)
    {
        // Derivative of B(t) = (P0 - 2C + P2)t² + 2(C - P0)t + P0, that is 2(P0 - 2C + P2)t + 2(C
        // - P0).
        float par0 = 2 * (Start.X - 2 * Control.X + End.X) * tn + 2 * (Control.X - Start.X);
        float par1 = 2 * (Start.Y - 2 * Control.Y + End.Y) * tn + 2 * (Control.Y - Start.Y);
        return new PointF(par0, par1);
    }

    /// <summary>
    /// Returns coordinates of the specified point.
    /// </summary>
    /// <param name="t">The specified point.</param>
    public PointF PointAt(float t)
    {
        // Horner form of the same polynomial; t = 0 gives Start and t = 1 gives End.
        float par0 = ((Start.X - 2 * Control.X + End.X) * t + 2 * (Control.X - Start.X)) * t + Start.X;
        float par1 = ((Start.Y - 2 * Control.Y + End.Y) * t + 2 * (Control.Y - Start.Y)) * t + Start.Y;
        return new PointF(par0, par1);
    }

    /// <summary>
    /// Returns a curve which is separeted from this curve.
    /// </summary>
    /// <param name="t1">The start value.</param>
    /// <param name="t2">The end value.</param>
    public BezierGeometry Segment(float t1, float t2)
    {
        float dt = t2 - t1;
        PointF p1 = PointAt(t1);
        PointF tc = Derivative(t1);
        // The control point is placed along the tangent at t1, scaled by half the span; for a
        // quadratic this gives the exact sub-curve from t1 to t2.
        PointF ctrl = new PointF(p1.X + 0.5f * dt * tc.X, p1.Y + 0.5f * dt * tc.Y);
        PointF p2 = PointAt(t2);
        return new QuadraticBezier(p1, ctrl, p2);
    }

    /// <summary>
    /// Splits this curve into two curves.
    /// </summary>
    /// <param name="cb1">Naturally, the start part.</param>
    /// <param name="cb2">Naturally, the end part.</param>
    public void Split(QuadraticBezier cb1, QuadraticBezier cb2)
    {
        if (cb1 == null && cb2 == null)
            return;

        // The point on the curve at t = 0.5: a/4 + b/2 + P0, where b is 2(C - P0).
        float cAx = (Start.X - 2 * Control.X + End.X) / 4 + (Control.X - Start.X) + Start.X;
        float cAy = (Start.Y - 2 * Control.Y + End.Y) / 4 + (Control.Y - Start.Y) + Start.Y;

        // The half tangent at the midpoint, scaled by 0.5 for each half; subtracting and adding it
        // gives the two new control points.
        float cx = (Start.X - 2 * Control.X + End.X) / 4 + (Control.X - Start.X) / 2;
        float cy = (Start.Y - 2 * Control.Y + End.Y) / 4 + (Control.Y - Start.Y) / 2;
        if (cb1 != null)
        {
            cb1.Start.X = Start.X;
            cb1.Start.Y = Start.Y;
            cb1.Control.X = cAx - cx;
            cb1.Control.Y = cAy - cy;
            cb1.End.X = cAx;
            cb1.End.Y = cAy;
        }
        if (cb2 != null)
        {
            cb2.Start.X = cAx;
            cb2.Start.Y = cAy;
            cb2.Control.X = cAx + cx;
            cb2.Control.Y = cAy + cy;
            cb2.End.X = End.X;
            cb2.End.Y = End.Y;
        }
    }

    /// <summary>
    /// Returns the approximate length of the specified part of the curve.
    /// </summary>
    /// <param name="percent">Specified part.</param>
    public float ParameterAtLength(float percent)
    {
        float veclen1, veclen2, vlen;
        float vX1 = Control.X - Start.X;
        float vY1 = Control.Y - Start.Y;
        veclen1 = (float)Math.Sqrt(vX1 * vX1 + vY1 * vY1);
        float vX2 = End.X - Control.X;
        vY1 = End.Y - Control.Y;
        veclen2 = (float)Math.Sqrt(vX2 * vX2 + vY1 * vY1);
        // The chord-sum (|C - P0| + |P2 - C|) scaled by percent is passed to Refine as the target
        // length.
        vlen = percent * (veclen1 + veclen2);
        return Refine(veclen1, veclen2, vlen);
    }

    /// <summary>
    /// Splits this curve into two curves.
    /// </summary>
    /// <param name="cb1">Naturally, the start part.</param>
    /// <param name="cb2">Naturally, the end part.</param>
    public void SplitInto(BezierGeometry cb1, BezierGeometry cb2)
    {
        var pcCb1 = cb1 as QuadraticBezier;
        var pcCb2 = cb2 as QuadraticBezier;
        Split(pcCb1, pcCb2);
    }

    /// <summary>
    /// Splits this curve into two curves.
    /// </summary>
    /// <param name="t">Specified point.</param>
    /// <param name="cb1">Naturally, the start part.</param>
    /// <param name="cb2">Naturally, the end part.</param>
    public void SplitAt(float t, BezierGeometry cb1, BezierGeometry cb2)
    {
        var pcCb1 = cb1 as QuadraticBezier;
        var pcCb2 = cb2 as QuadraticBezier;
        SplitAt(t, pcCb1, pcCb2);
    }

    /// <summary>
    /// Splits this curve into two curves.
    /// </summary>
    /// <param name="t">Specified point.</param>
    /// <param name="cb1">Naturally, the start part.</param>
    /// <param name="cb2">Naturally, the end part.</param>
    public void SplitAt(float t, QuadraticBezier cb1, QuadraticBezier cb2)
    {
        PointF point = PointAt(t);
        PointF derivative = Derivative(t);

        if (cb1 != null)
        {
            cb1.Start.X = Start.X;
            cb1.Start.Y = Start.Y;
            // Each half's control point sits on the tangent line at t, scaled by that half's
            // parameter span (t or 1 - t).
            cb1.Control.X = point.X - derivative.X * t * 0.5f;
            cb1.Control.Y = point.Y - derivative.Y * t * 0.5f;
            cb1.End.X = point.X;
            cb1.End.Y = point.Y;
        }
        if (cb2 != null)
        {
            cb2.Start.X = point.X;
            cb2.Start.Y = point.Y;
            cb2.Control.X = point.X + derivative.X * ((1.0f) - t) * 0.5f;
            cb2.Control.Y = point.Y + derivative.Y * ((1.0f) - t) * 0.5f;
            cb2.End.X = End.X;
            cb2.End.Y = End.Y;
        }
    }

    /// <summary>
    /// Gives coordinates by the specified axis
    /// </summary>
    private static void GetAxisExtent(float p1, float ctrl, float p2, float[] dst)
    {
        if (p2 > p1)
        {
            dst[0] = p1;
            dst[1] = p2;
        }
        else
        {
            dst[0] = p2;
            dst[1] = p1;
        }

        // The axis extremum is at t = (p1 - ctrl) / (p1 - 2ctrl + p2); a zero denominator means a
        // straight line, so the endpoints already bound it.
        float denom = p1 - 2 * ctrl + p2;
        float numer = p1 - ctrl;

        if (denom != 0)
        {
            float t2 = numer / denom;

            // Only an extremum strictly inside the curve can widen the endpoint range.
            if (t2 > 0 && t2 < 1)
            {
                t2 = ((p1 - 2 * ctrl + p2) * t2 + 2 * (ctrl - p1)) * t2 + p1;
                if (t2 < dst[0])
                {
                    dst[0] = t2;
                }
                else if (t2 > dst[1])
                {
                    dst[1] = t2;
                }
            }
        }
    }

    internal float Refine(float veclen1, float veclen2, float vlen)
    {
        evaluationCount++;
        float vX;
        float vY;
        float tAx;
        float tAy;
        float tvlen;

        vX = End.X - Start.X;
        vY = End.Y - Start.Y;
        float diff = (float)Math.Sqrt(vX * vX + vY * vY);

        tvlen = veclen1 + veclen2;
        // When the target is at or above the polygon length, or the polygon and chord differ by
        // less than the target, the mean of polygon length and chord is returned as the length
        // estimate.
        if (tvlen < vlen)
        {
            return (tvlen + diff) / 2;
        }
        if (tvlen - diff < vlen)
        {
            return (tvlen + diff) / 2;
        }

        QuadraticBezier subCurve = new QuadraticBezier();

        tAx = (Start.X + 2 * Control.X + End.X) / 4;
        tAy = (Start.Y + 2 * Control.Y + End.Y) / 4;
        vX = vX / 4;
        vY = vY / 4;

        subCurve.Start.X = Start.X;
        subCurve.Start.Y = Start.Y;
        subCurve.Control.X = tAx - vX;
        subCurve.Control.Y = tAy - vY;
        subCurve.End.X = tAx;
        subCurve.End.Y = tAy;
        float length = subCurve.Refine(GeometryHelper.Distance(subCurve.Start, subCurve.Control),
            GeometryHelper.Distance(subCurve.Control, subCurve.End), vlen);

        subCurve.Start.X = tAx;
        subCurve.Start.Y = tAy;
        subCurve.Control.X = tAx + vX;
        subCurve.Control.Y = tAy + vY;
        subCurve.End.X = End.X;
        subCurve.End.Y = End.Y;
        return length + subCurve.Refine(GeometryHelper.Distance(subCurve.Start, subCurve.Control),
            GeometryHelper.Distance(subCurve.Control, subCurve.End), vlen);
    }
    /// <summary>
    /// Returns the extent rectangle for the bezier cureve segment.
    /// </summary>
    public RectangleF Bounds()
    {
        float[] tarrX = new float[2];
        GetAxisExtent(Start.X, Control.X, End.X, tarrX);

        float[] tarrY = new float[2];
        GetAxisExtent(Start.Y, Control.Y, End.Y, tarrY);
        // Width and height are never negative, because each axis extent is kept ordered as min
        // then max.
        return new RectangleF(tarrX[0], tarrY[0], tarrX[1] - tarrX[0], tarrY[1] - tarrY[0]);
    }

    /// <summary>
    /// Gets length of curve.
    /// </summary>
    public float Length()
    {
        // With percent this small, the target falls below the polygon-minus-chord gap only for
        // strongly bent curves; otherwise the result is the mean of polygon and chord length.
        return ParameterAtLength(0.000001f);
    }
}

internal sealed class EmptyCellsBehavior : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> mappings;

    static EmptyCellsBehavior()
    {
        mappings = new NamedDictionary<ValueCodeBase>();
        mappings.Set(StringTable.GetString(1522926303), CssValues.CssValueSet.aufz);
        mappings.Set(StringTable.GetString(1522926314), CssValues.CssValueSet.auga);
    }

    public EmptyCellsBehavior()
    {
    }

    [SpecialName]
    public override string Label()
    {
        return StringTable.GetString(1522936315);
    }

    [SpecialName]
    public override CssProperty2 EmptyCellMode()
    {
        return CssProperty2.EmptyCells;
    }

    [SpecialName]
    public override bool HasDefault()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        // The default must be one of the values registered in the mappings table.
        return CssValues.CssValueSet.aufz;
    }

    public override NamedDictionary<ValueCodeBase> Mappings()
    {
        return mappings;
    }
}

internal sealed class OffsetTable : IVersionedItem
{
    private PackedArgb[] entries;
    private int version;

    internal OffsetTable()
    {
    }

    internal void Read(GraphicsBinaryReader reader)
    {
        SetVersion(reader.ReadInt32());
        // A 16-bit field is read and discarded to stay aligned with the layout.
        reader.ReadInt16();
        short count = reader.ReadInt16();
        // A negative count is rejected; zero gives an empty table.
        if (count < 0)
        {
            throw new InvalidDataException("Invalid entry count.");
        }
        PackedArgb[] array = new PackedArgb[count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = new PackedArgb(reader.ReadInt32());
        }
        entries = array;
    }

    [SpecialName]
    public int GetVersion()
    {
        return version;
    }

    [SpecialName]
    public void SetVersion(int value)
    {
        version = value;
    }

    FontKind IVersionedItem.GetTag()
    {
        return FontKind.OffsetTable;
    }

    internal PackedArgb[] GetEntries()
    {
        return entries;
    }
}
