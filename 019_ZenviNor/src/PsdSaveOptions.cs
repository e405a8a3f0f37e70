/// <summary>
/// Defines the <see cref="PsdSaveOptions" />
/// </summary>
[StringValue]
internal sealed class PsdSaveOptions : ISettings
{
    /// <summary>
    /// Defines the samples
    /// </summary>
    private double[] samples;

    /// <summary>
    /// Defines the factors
    /// </summary>
    private double[] factors;

    /// <summary>
    /// Defines the values
    /// </summary>
    private double[] values;

    /// <summary>
    /// Defines the count
    /// </summary>
    private int count;

    /// <summary>
    /// Defines the tolerance
    /// </summary>
    private double tolerance;

    /// <summary>
    /// Defines the offset
    /// </summary>
    private double offset;

    /// <summary>
    /// Defines the scale
    /// </summary>
    private double scale;

    /// <summary>
    /// Defines the spacing
    /// </summary>
    private double spacing;

    /// <summary>
    /// Defines the threshold
    /// </summary>
    private double threshold;

    /// <summary>
    /// Defines the isEnabled
    /// </summary>
    private bool isEnabled;

    /// <summary>
    /// Defines the index
    /// </summary>
    private int index;

    /// <summary>
    /// Defines the priority
    /// </summary>
    private int priority;

    /// <summary>
    /// Defines the depth
    /// </summary>
    private int depth;

    /// <summary>
    /// Defines the rank
    /// </summary>
    private int rank;

    /// <summary>
    /// Defines the weight
    /// </summary>
    private double weight;

    /// <summary>
    /// Defines the bias
    /// </summary>
    private double bias;

    /// <summary>
    /// Defines the style
    /// </summary>
    private ColorProfile2 style;

    /// <summary>
    /// Defines the isVisible
    /// </summary>
    private bool isVisible;

    /// <summary>
    /// Defines the isLocked
    /// </summary>
    private bool isLocked;

    /// <summary>
    /// Defines the layer
    /// </summary>
    private int layer;

    /// <summary>
    /// Defines the isHidden
    /// </summary>
    private bool isHidden;

    /// <summary>
    /// Every field except isLocked and layer is set explicitly here; those two keep the language
    /// defaults of false and 0. Most numeric options start at zero, but index starts at 6 and
    /// weight at 36, so a new instance is not all zeros.
    /// </summary>
    public PsdSaveOptions()
    {
        this.count = 0;
        this.tolerance = 0;
        this.offset = 0;
        this.scale = 0;
        this.spacing = 0;
        this.threshold = 0;
        this.isEnabled = false;
        this.index = 6;
        this.priority = 0;
        this.depth = 0;
        this.rank = 0;
        this.weight = 36;
        // Each of the three arrays gets its own instance with the same contents, so writing into
        // the array returned by GetSamples does not change factors or values. All three start with
        // exactly three elements, which is the length ValidateArray requires of any replacement.
        this.samples = new double[3] { 1, 1, 1.33 };
        this.factors = new double[3] { 1, 1, 1.33 };
        this.values = new double[3] { 1, 1, 1.33 };
        this.isVisible = false;
        this.isHidden = false;
        this.style = 0;
        // 1.2F is a float literal widened to double, so bias starts at 1.2000000476837158, not at
        // the double nearest 1.2; an equality test against the double literal 1.2 is false.
        this.bias = 1.2F;
    }

    /// <summary>
    /// This getter and setter pair, and the pairs through SetWeight and from bias to isHidden, each
    /// read or write one field with no range check. For example, a negative count or a NaN
    /// tolerance is stored as given.
    /// </summary>
    public int GetCount()
    {
        return this.count;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCount(int value)
    {
        count = value;
    }

    public double GetTolerance()
    {
        return this.tolerance;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTolerance(double value)
    {
        tolerance = value;
    }

    public double GetOffset()
    {
        return this.offset;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffset(double value)
    {
        offset = value;
    }

    public double GetScale()
    {
        return this.scale;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetSpacing()
    {
        return this.spacing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSpacing(double value)
    {
        spacing = value;
    }

    public double GetThreshold()
    {
        return this.threshold;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetThreshold(double value)
    {
        threshold = value;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIndex(int value)
    {
        index = value;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPriority(int value)
    {
        priority = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetRank()
    {
        return this.rank;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetRank(int value)
    {
        rank = value;
    }

    public double GetWeight()
    {
        return this.weight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWeight(double value)
    {
        weight = value;
    }

    /// <summary>
    /// The GetSamples
    /// </summary>
    /// <returns>The <see cref="double[]"/></returns>
    public double[] GetSamples()
    {
        // Returns the stored array itself, not a copy, so a caller that writes into it changes
        // these options directly. GetFactors and GetValues behave the same way.
        return this.samples;
    }

    /// <summary>
    /// The SetSamples
    /// </summary>
    /// <param name="value">The <see cref="double[]"/></param>
    public void SetSamples(double[] value)
    {
        // Validation runs before the assignment, so a null or wrong-length array throws
        // FormatException and the previous samples stay in place. The accepted array is stored by
        // reference, so later changes the caller makes to it show through.
        ValidateArray(value, ResourceStrings2.GetString(-923781490));
        samples = value;
    }

    /// <summary>
    /// The GetFactors
    /// </summary>
    /// <returns>The <see cref="double[]"/></returns>
    public double[] GetFactors()
    {
        return this.factors;
    }

    /// <summary>
    /// The SetFactors
    /// </summary>
    /// <param name="value">The <see cref="double[]"/></param>
    public void SetFactors(double[] value)
    {
        // Uses the same resource id as the factors branch of ApplyNamedValue, so the name in the
        // error message matches the attribute key that leads here.
        ValidateArray(value, ResourceStrings2.GetString(-923781476));
        factors = value;
    }

    /// <summary>
    /// The GetValues
    /// </summary>
    /// <returns>The <see cref="double[]"/></returns>
    public double[] GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// The SetValues
    /// </summary>
    /// <param name="value">The <see cref="double[]"/></param>
    public void SetValues(double[] value)
    {
        // Same pattern as SetSamples: check first, then store the caller's array by reference.
        ValidateArray(value, ResourceStrings2.GetString(-923781528));
        values = value;
    }

    public double GetBias()
    {
        return this.bias;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBias(double value)
    {
        bias = value;
    }

    public ColorProfile2 GetStyle()
    {
        return this.style;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStyle(ColorProfile2 value)
    {
        style = value;
    }

    public bool GetIsVisible()
    {
        return this.isVisible;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }

    public bool GetIsLocked()
    {
        return this.isLocked;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIsLocked(bool value)
    {
        // Neither the constructor nor ApplyNamedValue assigns isLocked, so it stays false until
        // this setter is called.
        isLocked = value;
    }

    public int GetLayer()
    {
        return this.layer;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLayer(int value)
    {
        layer = value;
    }

    public bool GetIsHidden()
    {
        return this.isHidden;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIsHidden(bool value)
    {
        isHidden = value;
    }

    /// <summary>
    /// The CopyFrom
    /// </summary>
    public void CopyFrom(ISettings prototype)
    {
        // Delegates entirely to EntityComparer.CopyUrsValues, passing this instance first and
        // prototype second. No field is touched here directly, so any per-field rule lives in that
        // helper.
        EntityComparer.CopyUrsValues(this, prototype);
    }

    /// <summary>
    /// The IsSameAs
    /// </summary>
    public bool IsSameAs(ISettings obj)
    {
        // The result comes wholly from EntityComparer.AreEqualUrs; no field is compared here.
        return EntityComparer.AreEqualUrs(this, obj);
    }

    /// <summary>
    /// The ApplyNamedValue
    /// </summary>
    /// <param name="attr">The <see cref="string"/></param>
    /// <param name="value">The <see cref="object"/></param>
    internal void ApplyNamedValue(string attr, object value)
    {
        // Compares attr against the resource strings in order and applies the first match through
        // its setter, so array values still pass through ValidateArray. The casts unbox exactly: a
        // boxed int passed for a double option, such as 5 for the tolerance key, throws
        // InvalidCastException instead of becoming 5.0. A null value for a value-type option
        // throws NullReferenceException. A null array casts without error and then fails in
        // ValidateArray with FormatException. One key returns without changing anything, and any
        // unmatched name throws PsdImageException.
        if (attr == ResourceStrings2.GetString(-923781777))
            SetCount((int)value);
        else if (attr == ResourceStrings2.GetString(-923781765))
            SetTolerance((double)value);
        else if (attr == ResourceStrings2.GetString(-923781803))
            SetOffset((double)value);
        else if (attr == ResourceStrings2.GetString(-923781853))
            SetScale((double)value);
        else if (attr == ResourceStrings2.GetString(-923781837))
            SetSpacing((double)value);
        else if (attr == ResourceStrings2.GetString(-923781887))
            SetThreshold((double)value);
        else if (attr == ResourceStrings2.GetString(-923781872))
            SetIsEnabled((bool)value);
        else if (attr == ResourceStrings2.GetString(-923781396))
            SetIndex((int)value);
        else if (attr == ResourceStrings2.GetString(-923781437))
            SetPriority((int)value);
        else if (attr == ResourceStrings2.GetString(-923781421))
            SetDepth((int)value);
        else if (attr == ResourceStrings2.GetString(-923781470))
            SetRank((int)value);
        else if (attr == ResourceStrings2.GetString(-923781447))
            SetWeight((double)value);
        else if (attr == ResourceStrings2.GetString(-923776835))
            return;
        else if (attr == ResourceStrings2.GetString(-923781490))
            SetSamples((double[])value);
        else if (attr == ResourceStrings2.GetString(-923781476))
            SetFactors((double[])value);
        else if (attr == ResourceStrings2.GetString(-923781528))
            SetValues((double[])value);
        else if (attr == ResourceStrings2.GetString(-923781599))
            SetIsVisible((bool)value);
        else if (attr == ResourceStrings2.GetString(-923781601))
            SetIsHidden((bool)value);
        else
            throw new global::ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923776867));
    }

    /// <summary>
    /// The ValidateArray
    /// </summary>
    /// <param name="value">The <see cref="double[]"/></param>
    /// <param name="name">The <see cref="string"/></param>
    /// <exception cref="FormatException"></exception>
    private static void ValidateArray(double[] value, string name)
    {
        // Both failures throw FormatException. A null array gives a message that starts with name,
        // while any length other than 3, including an empty array or one with 4 elements, puts
        // name between two resource strings. Only null and length are checked, so NaN or negative
        // entries pass.
        if (value == null)
            throw new System.FormatException(name + ResourceStrings2.GetString(-923776911));
        else if (value.Length != 3)
            throw new System.FormatException(ResourceStrings2.GetString(-923776943) + name + ResourceStrings2.GetString(-923776992));
        return;
    }
}
