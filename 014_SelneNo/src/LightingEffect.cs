/*
 * Holds the settings of a lighting filter (diffuse factor, surface scale, light source, lit region
 * and a two-axis kernel unit length) as Json-serializable fields, with a getter and setter for
 * each. ComputeKernelBounds uses the lit region and the unit length to work out the pixel
 * rectangle the lighting kernel reads, padding the region by two kernel steps on every side. The
 * constructor passes its diffuse, scale, region and unit-length arguments through the setters, and
 * the light source stays unset until SetLight is called.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Opt-in serialization means Json.NET writes and reads only the fields marked JsonProperty below.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class LightingEffect : ColorSetBase
{
    [JsonProperty]
    double surfaceScale;
    [JsonProperty]
    double diffuse;
    [JsonProperty]
    ColorSetBase light;
    [JsonProperty]
    Rectangle litRegion;
    [JsonProperty]
    float[] unitLength;

    public LightingEffect(object userdata, Rectangle bounds1, ColorSource colorMatrix, double diffuse, double surfaceScale, double[] unitLength)
    {
        SetDiffuse(diffuse);
        SetSurfaceScale(surfaceScale);
        SetLitRegion(bounds1);
        SetKernelUnitLength(unitLength);
    }

    public object CreateObject()
    {
        return new object();
    }

    public void DiscardValue(object userdata)
    {
    }

    public Rectangle GetLitRegion()
    {
        return litRegion;
    }

    /// <summary>
    /// Rectangle is a struct, so the value returned by GetLitRegion is already a copy.
    /// </summary>
    public Rectangle GetLitRegionCopy()
    {
        return GetLitRegion();
    }

    public void SetLitRegion(Rectangle rectangle)
    {
        litRegion = rectangle;
    }

    public ColorSetBase GetLight()
    {
        return light;
    }

    public void SetLight(ColorSetBase lightsource)
    {
        light = lightsource;
    }

    public double GetSurfaceScale()
    {
        return surfaceScale;
    }

    public void SetSurfaceScale(double scale)
    {
        surfaceScale = scale;
    }

    /// <summary>
    /// A lit region with zero width or height is returned unchanged, with no padding.
    /// </summary>
    public void ComputeKernelBounds(out Rectangle invalidatedRegion)
    {
        RectangleF rectangleF = (RectangleF)GetLitRegion();
        RectangleF.Intersect(rectangleF, (RectangleF)GetLitRegion());
        Matrix matrix = new Matrix();
        Matrix matrix2;
        RectangleF rectangleF2 = rectangleF;
        // The out value is assigned before any checks, so an empty or unscaled region returns
        // the lit region as stored.
        invalidatedRegion = litRegion;
        if ((double)rectangleF2.Width == 0.0 || (double)rectangleF2.Height == 0.0)
        {
            matrix.Dispose();
            return;
        }
        double m11 = 1.0;
        double m21 = 1.0;
        double m22 = 1.0;
        double m12 = 1.0;
        _ = matrix.OffsetX;
        _ = matrix.OffsetY;
        matrix.Dispose();
        double val = Math.Sqrt(m11 * m11 + m12 * m12);
        double val2 = Math.Sqrt(m21 * m21 + m22 * m22);
        // Each axis step starts at the square root of two and is capped at one over the unit
        // length when that length is positive. A unit length of 1 lowers the step to 1, while a
        // unit length of 0.5 gives a cap of 2, so the step stays at about 1.414.
        if (val != 0.0 && val2 != 0.0)
        {
            if (unitLength != null)
            {
                if (unitLength[0] > 0f && val > 1f / unitLength[0])
                {
                    val = 1f / unitLength[0];
                }
                if (unitLength[1] > 0f && val2 > 1f / unitLength[1])
                {
                    val2 = 1f / unitLength[1];
                }
            }
            matrix2 = new Matrix();
            matrix2.Scale((float)val, (float)val2);
            PointF[] array = new PointF[2]
            {
            new PointF(rectangleF2.X, rectangleF2.Y),
            new PointF(rectangleF2.X + rectangleF2.Width, rectangleF2.Y + rectangleF2.Height)
            };
            matrix2.TransformPoints(array);
            matrix2.Dispose();
            rectangleF2.X = array[0].X;
            rectangleF2.Y = array[0].Y;
            rectangleF2.Width = array[1].X - rectangleF2.X;
            rectangleF2.Height = array[1].Y - rectangleF2.Y;
            // Example with no unit length and a region of (10,10,20,20): 2/1.414 is about 1.414,
            // so left becomes 8.586 and right becomes 31.414. Floor and ceiling then give the
            // integer rectangle from (8,8) to (32,32).
            rectangleF.X = (float)((double)rectangleF.X - 2.0 / val);
            rectangleF.Y = (float)((double)rectangleF.Y - 2.0 / val2);
            rectangleF.Width = (float)((double)rectangleF.Width + 4.0 / val);
            rectangleF.Height = (float)((double)rectangleF.Height + 4.0 / val2);
            invalidatedRegion = Rectangle.FromLTRB((int)Math.Floor(rectangleF.Left), (int)Math.Floor(rectangleF.Top),
                (int)Math.Ceiling(rectangleF.Right), (int)Math.Ceiling(rectangleF.Bottom));
        }
    }

    public double GetDiffuse()
    {
        return diffuse;
    }

    public void SetDiffuse(double diffuse)
    {
        this.diffuse = diffuse;
    }

    /// <summary>
    /// Returns a new double array, so a caller changing it does not change the stored float values.
    /// </summary>
    public double[] GetKernelUnitLength()
    {
        if (unitLength == null)
        {
            return null;
        }
        double[] result = new double[2];
        result[0] = unitLength[0];
        result[1] = unitLength[1];
        return result;
    }

    /// <summary>
    /// A non-null argument needs at least two elements. Any existing float array is reused and
    /// overwritten, and each value is narrowed to float.
    /// </summary>
    public void SetKernelUnitLength(double[] unitLength)
    {
        if (unitLength == null)
        {
            this.unitLength = null;
            return;
        }
        if (this.unitLength == null)
        {
            this.unitLength = new float[2];
        }
        this.unitLength[0] = (float)unitLength[0];
        this.unitLength[1] = (float)unitLength[1];
    }
}
