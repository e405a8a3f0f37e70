/// <summary>
/// Holds render settings as plain fields behind getter and setter pairs. The three array settings
/// must each hold exactly three values, and ValidateTriple checks this before a setter stores
/// anything. The constructor assigns its defaults through the setters, so the default arrays pass
/// the same check. AssignProperty sets one setting from a name string and a boxed value, and
/// CopyFrom and IsEqualTo hand the whole object to StyleComparisonHelper.
/// </summary>
[Label]
internal sealed class PsdExportOptions : IRenderSettings2
{
    private double[] values;

    private double[] bounds;

    private double[] samples;

    private int quality;

    private double scale;

    private double offset;

    private double tolerance;

    private double opacity;

    private double gamma;

    private bool enabledFlag;

    private int threshold;

    private int columns;

    private int rows;

    private int depth;

    private double weight;

    private double ratio;

    private ClipState position;

    private bool visible;

    private bool locked;

    private int index;

    private bool dirty;

    public PsdExportOptions()
    {
        // Locked and index are not set here, so they keep their field defaults of false and 0.
        SetQuality(0);
        SetScale(0d);
        SetOffset(0d);
        SetTolerance(0d);
        SetOpacity(0d);
        SetGamma(0d);
        SetEnabledFlag(false);
        // Threshold, weight and ratio are the only scalar defaults that are not zero.
        SetThreshold(6);
        SetColumns(0);
        SetRows(0);
        SetDepth(0);
        SetWeight(36d);
        // Each array is a separate instance, so changing an element of values leaves bounds and
        // samples as they are.
        SetValues(new double[] { 1d, 1d, 1.33 });
        SetBounds(new double[] { 1d, 1d, 1.33 });
        SetSamples(new double[] { 1d, 1d, 1.33 });
        SetVisible(false);
        SetDirty(false);
        SetPosition(default(ClipState));
        // The literal equals the single-precision value 1.2 widened to double.
        SetRatio(1.2000000476837158);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetQuality()
    {
        return quality;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetQuality(int value)
    {
        quality = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetScale()
    {
        return scale;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value)
    {
        scale = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetOffset()
    {
        return offset;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffset(double value)
    {
        offset = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetTolerance()
    {
        return tolerance;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTolerance(double value)
    {
        tolerance = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetOpacity()
    {
        return opacity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOpacity(double value)
    {
        opacity = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetGamma()
    {
        return gamma;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetGamma(double value)
    {
        gamma = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabledFlag()
    {
        return enabledFlag;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetEnabledFlag(bool value)
    {
        enabledFlag = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetThreshold()
    {
        return threshold;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetThreshold(int value)
    {
        threshold = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetColumns()
    {
        return columns;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetColumns(int value)
    {
        columns = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetRows()
    {
        return rows;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRows(int value)
    {
        rows = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetDepth()
    {
        return depth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDepth(int value)
    {
        depth = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetWeight()
    {
        return weight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWeight(double value)
    {
        weight = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double[] GetValues()
    {
        // Returns the stored array itself, so a caller can change its elements without going
        // through ValidateTriple.
        return values;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetValues(double[] value)
    {
        // Validation runs before the assignment, so a rejected array leaves the previous one in
        // place; an accepted array is kept by reference, not copied.
        ValidateTriple(value, StringTable.GetString(1522739417));
        values = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double[] GetBounds()
    {
        return bounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBounds(double[] value)
    {
        ValidateTriple(value, StringTable.GetString(1522739403));
        bounds = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double[] GetSamples()
    {
        return samples;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSamples(double[] value)
    {
        ValidateTriple(value, StringTable.GetString(1522739367));
        samples = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetRatio()
    {
        return ratio;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRatio(double value)
    {
        ratio = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ClipState GetPosition()
    {
        return position;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPosition(ClipState value)
    {
        position = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsVisible()
    {
        return visible;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetVisible(bool value)
    {
        visible = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocked()
    {
        return locked;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLocked(bool value)
    {
        locked = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetIndex()
    {
        return index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIndex(int value)
    {
        index = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDirty()
    {
        return dirty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDirty(bool value)
    {
        dirty = value;
    }

    public void CopyFrom(IRenderSettings2 other)
    {
        // All copying is done by StyleComparisonHelper; this class adds no field handling of its
        // own.
        StyleComparisonHelper.CopyStyle(this, other);
    }

    public bool IsEqualTo(IRenderSettings2 other)
    {
        // Equality is decided entirely by StyleComparisonHelper, not by comparing fields here.
        return StyleComparisonHelper.AreStylesEqual(this, other);
    }

    /// <summary>
    /// Compares the name with each known key in turn, using ordinal string equality, calls the
    /// first matching setter and returns. Ratio, position, locked and index have no key here, so
    /// they cannot be set by name.
    /// </summary>
    internal void AssignProperty(string name, object value)
    {
        if (name == StringTable.GetString(1522739646))
        {
            // The casts unbox, so a null value throws NullReferenceException here and on every
            // other scalar setting.
            SetQuality((int)value);
            return;
        }

        if (name == StringTable.GetString(1522739626))
        {
            // The value must already be boxed as a double: a boxed int such as 2 throws
            // InvalidCastException, while 2.0 works.
            SetScale((double)value);
            return;
        }

        if (name == StringTable.GetString(1522739584))
        {
            SetOffset((double)value);
            return;
        }

        if (name == StringTable.GetString(1522739314))
        {
            SetTolerance((double)value);
            return;
        }

        if (name == StringTable.GetString(1522739298))
        {
            SetOpacity((double)value);
            return;
        }

        if (name == StringTable.GetString(1522739292))
        {
            SetGamma((double)value);
            return;
        }

        if (name == StringTable.GetString(1522739279))
        {
            SetEnabledFlag((bool)value);
            return;
        }

        if (name == StringTable.GetString(1522739259))
        {
            SetThreshold((int)value);
            return;
        }

        if (name == StringTable.GetString(1522739218))
        {
            SetColumns((int)value);
            return;
        }

        if (name == StringTable.GetString(1522739202))
        {
            SetRows((int)value);
            return;
        }

        if (name == StringTable.GetString(1522739453))
        {
            SetDepth((int)value);
            return;
        }

        if (name == StringTable.GetString(1522739412))
        {
            SetWeight((double)value);
            return;
        }

        // Uses the same key that SetValues passes to ValidateTriple, so a bad array reports this
        // name in its message; bounds and samples below follow the same pattern.
        if (name == StringTable.GetString(1522739417))
        {
            // A null value passes this cast and then throws PsdFormatException2 in ValidateTriple.
            SetValues((double[])value);
            return;
        }

        if (name == StringTable.GetString(1522739403))
        {
            SetBounds((double[])value);
            return;
        }

        if (name == StringTable.GetString(1522739367))
        {
            SetSamples((double[])value);
            return;
        }

        if (name == StringTable.GetString(1522740092))
        {
            SetVisible((bool)value);
            return;
        }

        if (name == StringTable.GetString(1522740046))
        {
            SetDirty((bool)value);
            return;
        }

        // This one name is accepted and ignored, and no setting changes.
        if (name == StringTable.GetString(1522739933))
        {
            return;
        }

        // Any name that matched none of the keys above ends here.
        throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522739901));
    }

    /// <summary>
    /// Throws PsdFormatException2 for null and, with a different message, for any length other than
    /// 3, such as a two- or four-element array; the name goes into either message.
    /// </summary>
    private static void ValidateTriple(double[] value, string name)
    {
        if (value == null)
        {
            throw new PsdFormatException2(name + StringTable.GetString(1522739857));
        }

        if (value.Length != 3)
        {
            throw new PsdFormatException2(StringTable.GetString(1522738545) + name + StringTable.GetString(1522738528));
        }
    }
}
