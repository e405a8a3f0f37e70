/*
 * Lazily reports the bounding box of one page of a PLT image and whether that box is finite. The
 * first call to GetMinimum, GetMaximum or IsValid runs Compute. Compute fills both corner fields
 * from the page, then sets the validity flag; later calls return the cached values. Clear and
 * Resize do nothing.
 */
using System;

internal sealed class PltImageBounds : IRangeSet
{
    private Vector3D2 minimum;
    
    private Vector3D2 maximum;
    
    private bool isValid;
    
    private bool isComputed;
    
    private ZenviNor.FileFormats.Plt.PltImage image;
    
    private int pageIndex;
    
    /// <summary>
    /// The page index is not checked here; a bad index fails on the first getter call.
    /// </summary>
    public PltImageBounds(ZenviNor.FileFormats.Plt.PltImage image, int pageIndex) : this()
    {
        this.image = image;
        this.pageIndex = pageIndex;
    }
    
    private PltImageBounds()
    {
        isComputed = false;
        SetMinimum(Vector3D2.Empty);
        SetMaximum(Vector3D2.Empty);
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D2 GetMinimum()
    {
        if (!isComputed)
        {
            // If Compute throws, isComputed stays false and the next getter tries again.
            Compute();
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
            Compute();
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
            Compute();
            isComputed = true;
        }
        
        return isValid;
    }
    
    private void SetValid(bool value)
    {
        isValid = value;
    }
    
    /// <summary>
    /// Rejects infinities, NaN and the two float extremes. The narrowing cast from double can
    /// produce these: a coordinate of 1e39 becomes +Infinity as a float.
    /// </summary>
    private bool IsFiniteValue(float value)
    {
        if (float.IsInfinity(value))
        {
            return false;
        }
        if (float.IsNaN(value))
        {
            return false;
        }
        
        if (value == float.MinValue)
        {
            return false;
        }
        if (value == float.MaxValue)
        {
            return false;
        }
        return true;
    }
    
    private void Compute()
    {
        if (isComputed)
        {
            return;
        }
        
        image.Pages[pageIndex].GetBounds(ref minimum, ref maximum, null, false);
        isValid = IsFiniteValue((float)minimum.GetX()) && IsFiniteValue((float)minimum.GetY()) && IsFiniteValue((float)minimum.GetZ()) &&
                  IsFiniteValue((float)maximum.GetX()) && IsFiniteValue((float)maximum.GetY()) && IsFiniteValue((float)maximum.GetZ());
    }

    public void Clear()
    {
    }
    
    public void Resize(int size)
    {
    }
    
    /// <summary>
    /// True only for values within the tolerance of ±1e20; at that magnitude neighbouring doubles
    /// are 16384 apart, so in practice only exactly ±1e20 matches.
    /// </summary>
    public bool Contains(double value)
    {
        if (System.Math.Abs(value + 1e20) < 9.999999747378752E-05)
        {
            return true;
        }
        
        return System.Math.Abs(value - 1e20) < 9.999999747378752E-05;
    }
}
