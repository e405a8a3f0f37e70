/*
 * Lazily computes the 3D bounding box of an STL image. The first call to GetMinimum, GetMaximum or
 * the validity getter runs StlBounds once and caches the box, and later calls reuse it. The box
 * counts as valid only if all six coordinates are finite. Clear and Resize do nothing, and
 * Contains tests for the two values -1E+20 and 1E+20.
 */
using System;
using ZenviNor;
using ZenviNor.FileFormats.Stl;
using ZenviNor.FileFormats.Stl.Rasterization;

internal sealed class StlImageBounds : IRangeSet
{
    private StlImage image;

    private int pageIndex;

    private Vector3D2 minimum;

    private Vector3D2 maximum;

    private bool isValid;

    private bool isComputed;

    private object tag;

    public StlImageBounds(StlImage stlImage, int page)
        : this()
    {
        image = stlImage;
        pageIndex = page;
    }

    private StlImageBounds()
    {
        isComputed = false;
        // Both corners hold Vector3D2.eqis until the first getter triggers computation.
        SetMinimum(Vector3D2.eqis);
        SetMaximum(Vector3D2.eqis);
    }

    public Vector3D2 GetMinimum()
    {
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }
        return minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        this.minimum = value;
    }

    public Vector3D2 GetMaximum()
    {
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }
        return maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        this.maximum = value;
    }

    public bool __n51d14b77e6f2caff437c9242()
    {
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }
        return isValid;
    }

    private void SetIsValid(bool value)
    {
        this.isValid = value;
    }

    public object Tag()
    {
        return this.tag;
    }

    private void SetTag(object value)
    {
        this.tag = value;
    }

    private bool IsFinite(float value)
    {
        // Rejects float.MinValue and float.MaxValue as well as infinity and NaN.
        if (!float.IsInfinity(value) && !float.IsNaN(value) && value != float.MinValue && value != float.MaxValue)
        {
            return true;
        }
        return false;
    }

    private void ComputeBounds()
    {
        if (isComputed)
        {
            return;
        }
        StlBounds bounds = new StlBounds(image);
        minimum = new Vector3D2(bounds.GetMinimum().X, bounds.GetMinimum().Y, bounds.GetMinimum().Z);
        maximum = new Vector3D2(bounds.GetMaximum().X, bounds.GetMaximum().Y, bounds.GetMaximum().Z);
        // Coordinates are narrowed to float before the test, so a double coordinate beyond float
        // range becomes infinity and makes the box invalid.
        isValid = this.IsFinite((float)this.minimum.GetX()) && this.IsFinite((float)this.minimum.GetY()) && this.IsFinite((float)this.minimum.GetZ()) && this.IsFinite((float)this.maximum.GetX()) && this.IsFinite((float)this.maximum.GetY()) && this.IsFinite((float)this.maximum.GetZ());
    }

    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    public bool Contains(double value)
    {
        // Near 1E+20 adjacent doubles are 16384 apart, so this tolerance of about 1E-4 accepts
        // only the exact values -1E+20 and 1E+20; 0 or 1E+19 return false.
        if (Math.Abs(value + 1E+20) < 9.9999997473787516E-05)
        {
            return true;
        }
        if (Math.Abs(value - 1E+20) < 9.9999997473787516E-05)
        {
            return true;
        }
        return false;
    }
}
