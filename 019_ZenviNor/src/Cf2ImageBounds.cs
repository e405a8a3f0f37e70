/*
 * Lazily computes a two-dimensional bounding range for one CF2 image and serves it through
 * IRangeSet. The first call to GetMinimum, GetMaximum or IsValid runs ComputeBounds, which
 * measures the image with a BoundingBox6 and copies the X and Y of its corners. The result is
 * marked valid only when every component passes IsUsable, and later calls return the cached
 * values. Clear and Resize do nothing, and Contains matches only values at ±1e20.
 */
using ZenviNor.FileFormats.CF2;

internal sealed class Cf2ImageBounds : IRangeSet
{
    private Vector3D2 minimum;

    private Vector3D2 maximum;

    private bool isValid;

    private bool isComputed;

    private ZenviNor.FileFormats.CF2.CF2Image image;

    private int index;

    private object userData;

    public Cf2ImageBounds(ZenviNor.FileFormats.CF2.CF2Image image, int index) : this()
    {
        this.image = image;
        this.index = index;
    }

    private Cf2ImageBounds()
    {
        isComputed = false;
        // Both corners start at Vector3D2.eqis, but every public getter computes the bounds before
        // reading them, so callers never see this seed.
        SetMinimum(Vector3D2.eqis);
        SetMaximum(Vector3D2.eqis);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMinimum()
    {
        // isComputed is set here after ComputeBounds returns, and ComputeBounds checks it too, so
        // repeated calls measure the image only once.
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }

        return minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        minimum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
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
        maximum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        if (!isComputed)
        {
            ComputeBounds();
            isComputed = true;
        }

        return isValid;
    }

    private void SetValid(bool value)
    {
        isValid = value;
    }

    public object GetUserData()
    {
        return this.userData;
    }

    private void SetUserData(object value)
    {
        userData = value;
    }

    private bool IsUsable(float value)
    {
        if (float.IsInfinity(value) || float.IsNaN(value) || value == float.MinValue)
        {
            return false;
        }

        return value != float.MaxValue;
    }

    private void ComputeBounds()
    {
        if (isComputed)
        {
            return;
        }

        BoundingBox6 bounds = new BoundingBox6(image);
        minimum = new Vector3D2(bounds.GetMinPoint().X, bounds.GetMinPoint().Y);
        maximum = new Vector3D2(bounds.GetMaxPoint().X, bounds.GetMaxPoint().Y);
        // Each double is narrowed to float first, so a coordinate beyond float range, such as
        // 1e300, becomes infinity and makes the bounds invalid. Exact float.MinValue or
        // float.MaxValue also fail.
        isValid = IsUsable((float)minimum.GetX()) && IsUsable((float)minimum.GetY()) && IsUsable((float)minimum.GetZ()) && IsUsable((float)maximum.GetX()) && IsUsable((float)maximum.GetY()) && IsUsable((float)maximum.GetZ());
    }

    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    public bool Contains(double value)
    {
        // The 0.0001 tolerance is tiny next to 1e20, so Contains(1e20) and Contains(-1e20) are
        // true while Contains(0) is false.
        if (System.Math.Abs(value + 1e20) < 0.0001f)
        {
            return true;
        }

        return System.Math.Abs(value - 1e20) < 0.0001f;
    }
}
