/*
 * Holds a rectangle, a sigma, a radius, an optional pair of scale values and a parent, all marked
 * Serialized, with get and set methods for each. The public constructor stores sigma, radius,
 * bounds and scales and leaves parent null. The private default constructor leaves every field at
 * its default. ComputeClipBounds hands back the stored bounds through its out parameter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

[Configuration((FormatKind)1)]
internal sealed class ScaledRegionContext : RgbColorBase
{
    [Serialized]
    private double radius;

    [Serialized]
    private double sigma;

    [Serialized]
    private RgbColorBase parent;

    [Serialized]
    private global::System.Drawing.Rectangle bounds;

    [Serialized]
    private global::System.Single[] scales;

    [DefaultConstructor]
    private ScaledRegionContext()
        : base()
    {

    }

    public ScaledRegionContext(object context, global::System.Drawing.Rectangle clipingRectangle, IGeometry geometry, double sigma, double radius, double[] resizingMultipliers)
    {
        this.SetSigma(sigma);
        this.SetRadius(radius);
        this.SetBounds(clipingRectangle);
        this.SetScales(resizingMultipliers);
    }

    /// <summary>
    /// Each call returns a new, distinct object, and ReleaseToken accepts any token and does
    /// nothing with it.
    /// </summary>
    public object CreateToken()
    {
        return new object();
    }

    public void ReleaseToken(object token)
    {
    }

    public global::System.Drawing.Rectangle GetBounds()
    {
        return this.bounds;
    }

    public global::System.Drawing.Rectangle GetDisplayBounds()
    {
        return this.GetBounds();
    }

    public void SetBounds(global::System.Drawing.Rectangle value)
    {
        this.bounds = value;
    }

    public RgbColorBase GetParent()
    {
        return this.parent;
    }

    public void SetParent(RgbColorBase value)
    {
        this.parent = value;
    }

    public double GetRadius()
    {
        return this.radius;
    }

    public void SetRadius(double value)
    {
        this.radius = value;
    }

    public void ComputeClipBounds(out global::System.Drawing.Rectangle c)
    {
        var g = (System.Drawing.RectangleF)this.GetBounds();
        System.Drawing.RectangleF.Intersect(g, (System.Drawing.RectangleF)this.GetBounds());

        var transform = new System.Drawing.Drawing2D.Matrix();
        var scaled = g;
        // c is assigned the stored bounds here and keeps that value on every later path, including
        // the early return for an empty rectangle.
        c = this.bounds;

        if (scaled.Width == 0 || scaled.Height == 0)
        {
            return;
        }

        var heightScale = 1.0;
        var widthScale = 1.0;
        var shearingY = 1.0;
        var shearingX = 1.0;

        var actualXResizingMultiplier = System.Math.Sqrt(heightScale * heightScale + shearingX * shearingX);
        var actualYResizingMultiplier = System.Math.Sqrt(widthScale * widthScale + shearingY * shearingY);

        if (actualXResizingMultiplier == 0 || actualYResizingMultiplier == 0)
        {
            return;
        }

        if (this.scales != null)
        {
            if (this.scales[0] > 0)
            {
                if (actualXResizingMultiplier > 1 / this.scales[0])
                {
                    actualXResizingMultiplier = 1 / this.scales[0];
                }
            }

            if (this.scales[1] > 0)
            {
                if (actualYResizingMultiplier > 1 / this.scales[1])
                {
                    actualYResizingMultiplier = 1 / this.scales[1];
                }
            }
        }

        var sxsyMatrix = new System.Drawing.Drawing2D.Matrix();
        sxsyMatrix.Scale((float)actualXResizingMultiplier, (float)actualYResizingMultiplier);

        var points = new PointF[]
                         {
                             new PointF(scaled.X, scaled.Y), 
                             new PointF(scaled.X + scaled.Width, scaled.Y + scaled.Height)
                         };
        sxsyMatrix.TransformPoints(points);

        scaled.X = points[0].X;
        scaled.Y = points[0].Y;
        scaled.Width = points[1].X - scaled.X;
        scaled.Height = points[1].Y - scaled.Y;

        g.X = (float)(g.X - 2 / actualXResizingMultiplier);
        g.Y = (float)(g.Y - 2 / actualYResizingMultiplier);

        g.Width = (float)(g.Width + 4 / actualXResizingMultiplier);
        g.Height = (float)(g.Height + 4 / actualYResizingMultiplier);
    }

    public double GetSigma()
    {
        return this.sigma;
    }

    public void SetSigma(double value)
    {
        this.sigma = value;
    }

    /// <summary>
    /// Returns a new double array widened from the stored floats, so edits to it do not reach the
    /// stored values. A stored 0.1 comes back as about 0.1000000015.
    /// </summary>
    public global::System.Double[] GetScales()
    {
        if (this.scales == null)
        {
            return null;
        }

        return new double[]
                   {
                       this.scales[0],
                       this.scales[1]
                   };
    }

    /// <summary>
    /// Only indexes 0 and 1 are read, so a shorter array throws IndexOutOfRangeException and extra
    /// entries are ignored. Values are narrowed to float, and an existing array is reused.
    /// </summary>
    public void SetScales(double[] value)
    {
        if (value == null)
        {
            this.scales = null;
            return;
        }

        if (this.scales == null)
        {
            this.scales = new global::System.Single[2];
        }

        this.scales[0] = (float)value[0];
        this.scales[1] = (float)value[1];
    }
}
