/*
 * Lazily exposes the bounding minimum and maximum of one entry in an IGES image, chosen by index.
 * The minimum, maximum and validity getters each run Compute on first use. Compute reads both
 * corner points from the image and marks the range valid only when all six coordinates are finite.
 * Because the getters then set isComputed, the image is read once per instance.
 */
using System;
using ZenviNor.FileFormats.Iges;
using ZenviNor.Primitives;

internal sealed class IgesLineSegment : IRangeSet
{
    private Vector3D2 minimum;

    private Vector3D2 maximum;

    private bool isValid;

    private bool isComputed;

    private IgesImage image;

    private int index;

    public Vector3D2 GetMinimum()
    {
        if (!isComputed)
        {
            Compute();
            isComputed = true;
        }

        return minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        minimum = value;
    }

    public Vector3D2 GetMaximum()
    {
        if (!isComputed)
        {
            Compute();
            isComputed = true;
        }

        return maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        maximum = value;
    }

    public bool IsValid()
    {
        if (!isComputed)
        {
            Compute();
            isComputed = true;
        }

        return isValid;
    }

    private void SetValid(bool value)
    {
        isValid = value;
    }

    private bool IsFinite(float value)
    {
        // Float.MinValue and MaxValue are rejected along with infinities and NaN. Coordinates are
        // narrowed to float first, so doubles beyond float range become infinite and fail this
        // check.
        if (!float.IsInfinity(value) && !float.IsNaN(value) && !(value == float.MinValue))
        {
            return !(value == float.MaxValue);
        }

        return false;
    }

    private void Compute()
    {
        if (!isComputed)
        {
            Point3D point3D = image.gfqw().__n5b9b2576bf71c39768095827(index);
            Point3D point3D2 = image.gfqw().__nc8e2f8379425c3e412c186cc(index);
            minimum = new Vector3D2(point3D.X, point3D.Y, point3D.Z);
            maximum = new Vector3D2(point3D2.X, point3D2.Y, point3D2.Z);
            isValid = IsFinite((float)minimum.GetX()) && IsFinite((float)minimum.GetY()) && IsFinite((float)minimum.GetZ()) && IsFinite((float)maximum.GetX()) && IsFinite((float)maximum.GetY()) && IsFinite((float)maximum.GetZ());
        }
    }

    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    public bool Contains(double value)
    {
        // True only within 1E-4 of +1E+20 or -1E+20. Doubles near 1E+20 are spaced far wider than
        // 1E-4, so in practice this is an exact match. For example, 1E+20 gives true and 0 gives
        // false.
        if (!(Math.Abs(value + 1E+20) < 9.999999747378752E-05) && !(Math.Abs(value - 1E+20) < 9.999999747378752E-05))
        {
            return false;
        }

        return true;
    }

    public IgesLineSegment(IgesImage _data, int i)
        : this()
    {
        image = _data;
        index = i;
    }

    /// <summary>
    /// Both corners hold Vector3D2.eqis until Compute replaces them.
    /// </summary>
    private IgesLineSegment()
    {
        isComputed = false;
        SetMinimum(Vector3D2.eqis);
        SetMaximum(Vector3D2.eqis);
    }
}
