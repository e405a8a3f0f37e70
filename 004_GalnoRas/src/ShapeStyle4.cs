/*
 * Holds a shape's style values in private fields, each read and written through a getter and
 * setter pair that stores and returns the value unchanged, without validation or clamping. Every
 * field except bounds is nullable and can be left null. Bounds is a RectangleF with all values
 * zero until SetBounds is called.
 */
using System.Drawing;
using GalnoRas.Annotation.Models;

internal sealed class ShapeStyle4
{
    private int? opacity;
    private RectangleF bounds;
    private double? rotation;
    private int? strokeWidth;
    private PenStyle? lineStyle;
    /// <summary>
    /// Alpha is kept apart from opacity, and neither setter changes the other.
    /// </summary>
    private byte? alpha;
    
    public int? GetOpacity()
    {
        return this.opacity;
    }
    public void SetOpacity(int? value)
    {
        this.opacity = value;
    }
    public RectangleF GetBounds()
    {
        return this.bounds;
    }
    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }
    public double? GetRotation()
    {
        return this.rotation;
    }
    public void SetRotation(double? value)
    {
        this.rotation = value;
    }
    public int? GetStrokeWidth()
    {
        return this.strokeWidth;
    }
    public void SetStrokeWidth(int? value)
    {
        this.strokeWidth = value;
    }
    public PenStyle? GetLineStyle()
    {
        return this.lineStyle;
    }
    public void SetLineStyle(PenStyle? value)
    {
        this.lineStyle = value;
    }
    public byte? GetAlpha()
    {
        return this.alpha;
    }
    public void SetAlpha(byte? value)
    {
        this.alpha = value;
    }
}
