/*
 * Loads a page's minimum and maximum corners from the DWF image the first time any of the three
 * getters runs, then caches them. At the same time it records whether all six coordinates are
 * usable floats. Contains only tests whether a value sits at +1e20 or -1e20. Clear and Resize do
 * nothing.
 */
using System;
using ZenviNor.FileFormats.Dwf;

/// <summary>
/// Data structure defining a box in 3d coordinates space
/// </summary>
internal sealed class DwfPageBounds2 : IRangeSet
{
    private Vector3D2 _min;
    private Vector3D2 _max;

    private bool _isBoxValid;

    /// <summary>
    /// False until the corners have been copied from the page; each getter checks it, so the page
    /// is read at most once per instance.
    /// </summary>
    private bool _valid;
    private DwfImage _image;
    private int _pageIndex;
    private object _viewBoxTag;

    public DwfPageBounds2(DwfImage image, int pageIndex) : this()
    {
        _image = image;
        _pageIndex = pageIndex;
    }

    /// <summary>
    /// Both corners start as the same preset vector and _valid is false, so the first getter
    /// replaces them with the page's real bounds.
    /// </summary>
    private DwfPageBounds2() 
    {
        _valid = false;
        SetMinPoint(Vector3D2.eqis);
        SetMaxPoint(Vector3D2.eqis);
    }

    public Vector3D2 GetMinimum()
    {
        if (!_valid)
        {
            CalculateNewPELVILIA();
            _valid = true;
        }

        return _min;
    }

    private void SetMinPoint(Vector3D2 a)
    {
        _min = a;
    }

    public Vector3D2 GetMaximum()
    {
        if (!_valid)
        {
            CalculateNewPELVILIA();
            _valid = true;
        }

        return _max;
    }

    private void SetMaxPoint(Vector3D2 a)
    {
        _max = a;
    }

    public bool IsBoxValid()
    {
        if (!_valid)
        {
            CalculateNewPELVILIA();
            _valid = true;
        }

        return _isBoxValid;
    }

    public object GetTag()
    {
        return _viewBoxTag;
    }

    private bool IsFloatValid(float x)
    {
        // Rejects ±float.MaxValue as well as infinities and NaN, so a coordinate stored at either
        // float extreme makes the box invalid.
        return !float.IsInfinity(x) && !float.IsNaN(x) && (x != -Single.MaxValue) && (x != Single.MaxValue);
    }

    private void CalculateNewPELVILIA()
    {
        if (_valid)
        {
            return;
        }

        _min = new Vector3D2(_image.Pages[_pageIndex].MinPoint.X, _image.Pages[_pageIndex].MinPoint.Y, _image.Pages[_pageIndex].MinPoint.Z);
        _max = new Vector3D2(_image.Pages[_pageIndex].MaxPoint.X, _image.Pages[_pageIndex].MaxPoint.Y, _image.Pages[_pageIndex].MaxPoint.Z);
        // Each double is cast to float first; a coordinate beyond float range, such as 1e39,
        // becomes infinity and fails the check.
        _isBoxValid = IsFloatValid((float)_min.GetX()) && IsFloatValid((float)_min.GetY()) && IsFloatValid((float)_min.GetZ())
            && IsFloatValid((float)_max.GetX()) && IsFloatValid((float)_max.GetY()) && IsFloatValid((float)_max.GetZ());
    }

    public void Clear()
    {
    }

    public void Resize(int size)
    {
    }

    public bool Contains(double x)
    {
        // At a magnitude of 1e20, adjacent doubles are 16384 apart, so a tolerance of 1e-4 amounts
        // to exact equality. For example, x = -1e20 returns true, while 5.0 and 1e20 + 1e5 return
        // false.
        if (Math.Abs(x + 1e20) < 1e-4f) return true;
        return Math.Abs(x - 1e20) < 1e-4f;
    }
}
