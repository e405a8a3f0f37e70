/*
 * Bounds of one Collada image, read lazily: the first call to GetMinimum, GetMaximum or IsValid
 * fetches both corner points from the image and decides validity, and later calls return the
 * cached values. Until then the private constructor leaves both corners at Vector3D2.Empty. Clear
 * and Resize do nothing.
 */
using System;
using ZenviNor.FileFormats.Collada;

internal sealed class ImageBounds : IRangeSet
{
    private Vector3D2 minimum;
    private Vector3D2 maximum;

    public Vector3D2 GetMinimum() {
        if (!(isLoaded)) {
            Load();
            isLoaded = true;
        }
        return minimum;
    }

    private void SetMinimum(Vector3D2 value) {
        minimum = value;
    }

    public Vector3D2 GetMaximum() {
        if (!(isLoaded)) {
            Load();
            isLoaded = true;
        }
        return maximum;
    }

    private void SetMaximum(Vector3D2 value) {
        maximum = value;
    }

    public bool IsValid() {
        if (!(isLoaded)) {
            Load();
            isLoaded = true;
        }
        return isValid;
    }

    public object GetTag() {
        return tag;
    }
    private bool isValid;
    private bool isLoaded;
    private ColladaImage image;
    private int index;
    private object tag;

    public ImageBounds(ColladaImage image, int index) : this() {
        this.image = image;
        this.index = index;
    }

    private ImageBounds() {
        isLoaded = false;
        SetMinimum(Vector3D2.Empty);
        SetMaximum(Vector3D2.Empty);
    }

    private bool IsFinite(float value) {
        return !(float.IsInfinity(value) || float.IsNaN(value) || value == float.MinValue || value == float.MaxValue);
    }

    private void Load() {
        if (isLoaded) {
            return;
        } else {
            minimum = image.GetMinimumPoint();
            maximum = image.GetMaximumPoint();
            // Valid only when all six coordinates, narrowed to float, are finite and are not
            // float.MinValue or float.MaxValue; a double beyond float range becomes infinity and
            // so fails.
            isValid = IsFinite((float)minimum.GetX()) && (IsFinite((float)minimum.GetY()) && IsFinite((float)minimum.GetZ()) && IsFinite((float)maximum.GetX()) && IsFinite((float)maximum.GetY())) && IsFinite((float)maximum.GetZ());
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
        // Near ±1e20, adjacent doubles lie far more than 1e-4 apart, so in effect only values
        // exactly equal to 1e20 or -1e20 match.
        return Math.Abs(value + 1e+20) < 1e-4f || Math.Abs(value - 1e+20) < 1e-4f;
    }
}
