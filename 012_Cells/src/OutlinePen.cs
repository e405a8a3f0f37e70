/*
 * Wraps a System.Drawing Pen and forwards most style settings straight to it through get/set
 * method pairs. The custom start and end caps, and the brush passed at construction, are also kept
 * in fields. Their getters therefore return the stored objects rather than reading the pen back.
 * Clone builds a separate Pen copy and clones the caps, but shares the brush reference. Dispose
 * and Close release only the wrapped Pen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;

internal sealed partial class OutlinePen : ICloneable, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Pen pen;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CustomLineCap customEndCap;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CustomLineCap customStartCap;

    /// <summary>
    /// Holds the brush exactly as passed to the constructor, which can differ from the brush the
    /// pen draws with. It stays null for pens built from a Color.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Brush sourceBrush;

    public OutlinePen(Color color, float width)
    {
        pen = new Pen(color, width);
    }
    public OutlinePen(Brush fill, float width)
    {
        Brush brush = fill;
        // A BrushProvider is not used directly. The pen gets the brush returned by its akoz(),
        // while sourceBrush still records the provider itself.
        if (fill is BrushProvider)
        {
            brush = ((BrushProvider)fill).akoz();
        }
        pen = new Pen(brush, width);
        Brush(fill);
    }
    internal Brush Brush()
    {
        return sourceBrush;
    }
    internal void Brush(Brush value)
    {
        sourceBrush = value;
    }
    /// <summary>
    /// Reads the pen's own brush. For a BrushProvider this is the derived brush, not the value
    /// returned by Brush().
    /// </summary>
    public Brush PenBrush()
    {
        return pen.Brush;
    }
    public Color Color()
    {
        return pen.Color;
    }
    public float[] CompoundArray()
    {
        return pen.CompoundArray;
    }
    public void CompoundArray(float[] value)
    {
        pen.CompoundArray = value;
    }
    public CustomLineCap CustomEndCap()
    {
        return customEndCap;
    }
    public void CustomEndCap(CustomLineCap value)
    {
        // The cap is stored in both places so that CustomEndCap() hands back this same object. The
        // start-cap setter below follows the same pattern.
        customEndCap = value;
        pen.CustomEndCap = value;
    }
    public CustomLineCap CustomStartCap()
    {
        return customStartCap;
    }
    public void CustomStartCap(CustomLineCap value)
    {
        customStartCap = value;
        pen.CustomStartCap = value;
    }
    public DashCap DashCap()
    {
        return pen.DashCap;
    }
    public void DashCap(DashCap value)
    {
        pen.DashCap = value;
    }
    public float DashOffset()
    {
        return pen.DashOffset;
    }
    public void DashOffset(float value)
    {
        pen.DashOffset = value;
    }
    public float[] DashPattern()
    {
        return pen.DashPattern;
    }
    public void DashPattern(float[] value)
    {
        pen.DashPattern = value;
    }
    public DashStyle DashStyle()
    {
        return pen.DashStyle;
    }
    public void DashStyle(DashStyle value)
    {
        pen.DashStyle = value;
    }
    public LineCap EndCap()
    {
        return pen.EndCap;
    }
    public void EndCap(LineCap value)
    {
        pen.EndCap = value;
    }
    public LineJoin LineJoin()
    {
        return pen.LineJoin;
    }
    public void LineJoin(LineJoin value)
    {
        pen.LineJoin = value;
    }
    public float MiterLimit()
    {
        return pen.MiterLimit;
    }
    public void MiterLimit(float value)
    {
        pen.MiterLimit = value;
    }
    public PenType PenType()
    {
        return pen.PenType;
    }
    public LineCap StartCap()
    {
        return pen.StartCap;
    }
    public void StartCap(LineCap value)
    {
        pen.StartCap = value;
    }
    public Matrix Transform()
    {
        return pen.Transform;
    }
    public void Transform(Matrix value)
    {
        pen.Transform = value;
    }
    public float Width()
    {
        return pen.Width;
    }
    public void Width(float value)
    {
        pen.Width = value;
    }
    public void SetLineCaps(LineCap startCap, LineCap endCap, DashCap dashCap)
    {
        pen.SetLineCap(startCap, endCap, dashCap);
    }
    public object Clone()
    {
        OutlinePen copy = new OutlinePen();
        // Pen.Clone gives the copy its own GDI+ pen, so later setter calls on either wrapper do
        // not affect the other.
        copy.pen = (Pen)pen.Clone();
        // Only the reference is copied, so both wrappers point at the same brush object.
        copy.sourceBrush = sourceBrush;
        if (customStartCap != null)
        {
            copy.customStartCap = (CustomLineCap)customStartCap.Clone();
        }

        if (customEndCap != null)
        {
            copy.customEndCap = (CustomLineCap)customEndCap.Clone();
        }

        return copy;
    }
    private void Dispose(bool disposing)
    {
        // The disposing flag is ignored, and only the pen is disposed; the stored brush and caps
        // are left as they are.
        pen.Dispose();
    }
    public void Dispose()
    {
        Dispose(true);
    }
    public Pen Pen()
    {
        // Exposes the inner pen. Changes made directly on it bypass the customEndCap,
        // customStartCap and sourceBrush fields.
        return pen;
    }
    public void Close()
    {
        // Close is another name for Dispose.
        Dispose();
    }
}
