/*
 * Reports the bounds of an FBX image's scene as a double-precision box. The box is computed from
 * the scene's bounding box on the first call to GetMinimum, GetMaximum or IsValid, then cached
 * through the computed flag. The box is valid only when all six coordinates are finite and none
 * sits at an extreme float value.
 */
using System;

internal sealed class FbxImageHandler : IRangeSet {
    private Vector3D2 minimum;
    private Vector3D2 maximum;
    private bool isValid;
    private bool computed;
    private ZenviNor.FileFormats.Fbx.FbxImage image;
    private int index;
    private object tag;
    public FbxImageHandler(ZenviNor.FileFormats.Fbx.FbxImage image, int index) : this() {
        this.image = image;
        this.index = index;
    }
    /// <summary>
    /// Starts both corners at zero so they have a value before the bounds are computed.
    /// </summary>
    private FbxImageHandler() {
        computed = false;
        SetMinimum(Vector3D2.Zero);
        SetMaximum(Vector3D2.Zero);
    }
    public Vector3D2 GetMinimum() {
        if (!computed) {
            ComputeBounds();
            computed = true;
        }
        return minimum;
    }
    private void SetMinimum(Vector3D2 value) {
        minimum = value;
    }
    public Vector3D2 GetMaximum() {
        if (!computed) {
            ComputeBounds();
            computed = true;
        }
        return maximum;
    }
    private void SetMaximum(Vector3D2 value) {
        maximum = value;
    }
    public bool IsValid() {
        if (!computed) {
            ComputeBounds();
            computed = true;
        }
        return isValid;
    }
    public object GetTag() {
        return tag;
    }
    private bool IsFinite(float value) {
        // Treats float.MinValue and float.MaxValue like infinity and NaN, so a corner at either
        // extreme makes the box invalid.
        if (float.IsInfinity(value) || float.IsNaN(value) || value == float.MinValue) {
            return false;
        }
        return !(value == float.MaxValue);
    }
    private void ComputeBounds() {
        if (computed) {
            return;
        }
        BoundingBox2 box = image.Scene.GetBoundingBox();
        Vector33 low = box.Min;
        Vector33 high = box.Max;
        minimum = new Vector3D2((double)low.X, (double)low.Y, (double)low.Z);
        maximum = new Vector3D2((double)high.X, (double)high.Y, (double)high.Z);
        // Each coordinate is narrowed to float before the check, so a double outside float range
        // becomes infinity and fails.
        isValid = IsFinite((float)minimum.GetX())
            && IsFinite((float)minimum.GetY())
            && IsFinite((float)minimum.GetZ())
            && IsFinite((float)maximum.GetX())
            && IsFinite((float)maximum.GetY())
            && IsFinite((float)maximum.GetZ());
    }
    public void Clear() {
    }
    public void Resize(int size) {
    }
    public bool Contains(double value) {
        // Matches values within about 1e-4 of -1e20 or +1e20; any other value, zero included,
        // gives false.
        if (Math.Abs(value + 1e+20) < 9.999999747378752e-05) {
            return true;
        }
        return Math.Abs(value - 1e+20) < 9.999999747378752e-05;
    }
}
