/*
 * Gives a page's bounds from a PostScriptImage, computed lazily. The first call to GetMinimum,
 * GetMaximum or IsValid has the page recalculate into the minimum and maximum fields, which start
 * at eqis, and later calls reuse the result. Clear and Resize do nothing.
 */
using System;
using ZenviNor.FileFormats.PostScript;

internal sealed class PostScriptPageBounds : IRangeSet
{
    private Vector3D2 minimum;
    private Vector3D2 maximum;
    private bool isValid;
    private bool isComputed;
    private PostScriptImage image;
    private int pageIndex;

    internal PostScriptPageBounds(PostScriptImage pageSetup, int pageNumber)
        : this()
    {
        this.image = pageSetup;
        this.pageIndex = pageNumber;
    }

    private PostScriptPageBounds()
    {
        this.isComputed = false;
        this.SetMinimum(Vector3D2.eqis);
        this.SetMaximum(Vector3D2.eqis);
    }

    public Vector3D2 GetMinimum()
    {
        if (!this.isComputed)
        {
            this.Compute();
            this.isComputed = true;
        }
        return this.minimum;
    }

    private void SetMinimum(Vector3D2 value)
    {
        this.minimum = value;
    }

    public Vector3D2 GetMaximum()
    {
        if (!this.isComputed)
        {
            this.Compute();
            this.isComputed = true;
        }
        return this.maximum;
    }

    private void SetMaximum(Vector3D2 value)
    {
        this.maximum = value;
    }

    public bool IsValid()
    {
        if (!this.isComputed)
        {
            this.Compute();
            this.isComputed = true;
        }
        return this.isValid;
    }

    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    public bool Contains(double value)
    {
        // True only for values within 1e-4 of -1e20 or +1e20; for example, 0 or 5 give false.
        return Math.Abs(value + 1E+20) < 9.999999747378752E-05 || Math.Abs(value - 1E+20) < 9.999999747378752E-05;
    }

    private bool IsFinite(float value)
    {
        // Values equal to float.MinValue or float.MaxValue also count as not finite.
        return !float.IsInfinity(value) && !float.IsNaN(value) && value > float.MinValue && value < float.MaxValue;
    }

    private void Compute()
    {
        if (this.isComputed)
        {
            return;
        }
        this.image.Pages[this.pageIndex].Recalculate(ref this.minimum, ref this.maximum, null, false);
        // The bounds are valid only if all six coordinates pass IsFinite after the cast to float,
        // and a double outside the float range becomes infinity in that cast.
        this.isValid = (this.IsFinite((float)this.minimum.GetX()) && this.IsFinite((float)this.minimum.GetY()) && this.IsFinite((float)this.minimum.GetZ()) && this.IsFinite((float)this.maximum.GetX()) && this.IsFinite((float)this.maximum.GetY()) && this.IsFinite((float)this.maximum.GetZ()));
    }
}
