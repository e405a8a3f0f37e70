/*
 * Reports the extent of an SVG image as a box from the origin to the image's width and height. The
 * box is computed on the first request for the minimum, the maximum or validity, and cached after
 * that. It counts as valid only when every coordinate is finite and is neither float.MinValue nor
 * float.MaxValue. Clear and Resize do nothing.
 */
using ZenviNor.FileFormats.Svg;

internal sealed class SvgDocumentInfo : IRangeSet
{
    private Vector3D2 minimum;

    private Vector3D2 maximum;

    private bool valid;

    private bool computed;

    private SvgImage image;

    private int index;

    private object tag;

    public SvgDocumentInfo(SvgImage image, int index) : this()
    {
        this.image = image;
        this.index = index;
    }

    /// <summary>
    /// The fields hold Vector3D2.Empty until the first computation, but the public getters compute
    /// first, so they never return these values.
    /// </summary>
    private SvgDocumentInfo()
    {
        this.computed = false;
        this.SetMinimum(Vector3D2.Empty);
        this.SetMaximum(Vector3D2.Empty);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMinimum()
    {
        if (!this.computed)
        {
            this.Compute();
            this.computed = true;
        }

        return this.minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        this.minimum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMaximum()
    {
        if (!this.computed)
        {
            this.Compute();
            this.computed = true;
        }

        return this.maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        this.maximum = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid()
    {
        if (!this.computed)
        {
            this.Compute();
            this.computed = true;
        }

        return this.valid;
    }

    private void SetValid(bool value)
    {
        this.valid = value;
    }

    public object GetTag() {
        
        return this.tag;
    }

    private void SetTag(object value)
    {
        this.tag = value;
    }

    private bool IsFinite(float value) {
        if (float.IsInfinity((float) value))
            return false;
        
        if (float.IsNaN((float) value))
            return false;
        
        if (value == float.MinValue)
            return false;
        
        return value != float.MaxValue;
    }

    /// <summary>
    /// The guard keeps a repeat call from overwriting the cached box. The image must be non-null by
    /// the time of the first request.
    /// </summary>
    private void Compute()
    {
        if (this.computed)
            return;
        
        this.minimum = new Vector3D2(0, 0);
        this.maximum = new Vector3D2(this.image.Width, this.image.Height);
        // Each coordinate is narrowed to float before it is checked, so a value too large for
        // float becomes infinity and marks the box invalid.
        this.valid = this.IsFinite((float) this.minimum.GetX()) && this.IsFinite((float) this.minimum.GetY()) && this.IsFinite((float) this.minimum.GetZ()) && this.IsFinite((float) this.maximum.GetX()) && this.IsFinite((float) this.maximum.GetY()) && this.IsFinite((float) this.maximum.GetZ());
    }

    public void Clear() {
    }

    public void Resize(int size) {
    }

    public bool Contains(double value) {
        
        // Matches values within 1E-4 of -1E+20 or +1E+20. At that magnitude doubles are 16384
        // apart, so in practice only those two exact values match.
        if (System.Math.Abs((double) value + 1E+20) < 9.999999747378752E-05)
            return true;
        
        return System.Math.Abs((double) value - 1E+20) < 9.999999747378752E-05;
    }
}
