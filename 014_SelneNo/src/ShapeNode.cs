/// <summary>
/// Mutable render-settings object for IRenderSettings2, made of scalar, flag, array and ClipState
/// fields behind plain getters and setters. Copying and comparison are handed entirely to
/// StyleComparisonHelper, so which fields take part is decided there. The setters do no validation
/// and no change tracking. Array properties keep and return the caller's array reference, so the
/// caller and this object share one array.
/// </summary>
[LabelAttribute]
internal sealed class ShapeNode : IRenderSettings2
{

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

    /// <summary>
    /// Like bounds, samples, knots and controls, this array is shared with whoever set it or read
    /// it.
    /// </summary>
    private double[] values;

    private double[] bounds;

    private double[] samples;

    private double ratio;

    /// <summary>
    /// Holds a ClipState object instead of a number, unlike the numeric offset field.
    /// </summary>
    private ClipState position;

    private bool visible;

    private bool locked;

    private int index;

    /// <summary>
    /// Changed only when a caller sets it; no other setter here touches it.
    /// </summary>
    private bool dirty;

    private double[] knots;

    private double[] controls;

    /// <summary>
    /// Until set, numbers are 0, flags are false, and arrays are null.
    /// </summary>
    public ShapeNode()
    {
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        quality = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double value)
    {
        offset = value;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double value)
    {
        tolerance = value;
    }

    public double GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(double value)
    {
        opacity = value;
    }

    public double GetGamma()
    {
        return gamma;
    }

    public void SetGamma(double value)
    {
        gamma = value;
    }

    public bool IsEnabledFlag()
    {
        return enabledFlag;
    }

    public void SetEnabledFlag(bool value)
    {
        enabledFlag = value;
    }

    public int GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(int value)
    {
        threshold = value;
    }

    public int GetColumns()
    {
        return columns;
    }

    public void SetColumns(int value)
    {
        columns = value;
    }

    public int GetRows()
    {
        return rows;
    }

    public void SetRows(int value)
    {
        rows = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public double GetWeight()
    {
        return weight;
    }

    public void SetWeight(double value)
    {
        weight = value;
    }

    /// <summary>
    /// Returns the stored array itself, so writes through it change this object.
    /// </summary>
    public double[] GetValues()
    {
        return values;
    }

    /// <summary>
    /// Stores the reference without copying, so later changes made by the caller show up here.
    /// </summary>
    public void SetValues(double[] value)
    {
        values = value;
    }

    public double[] GetBounds()
    {
        return bounds;
    }

    public void SetBounds(double[] value)
    {
        bounds = value;
    }

    public double[] GetSamples()
    {
        return samples;
    }

    public void SetSamples(double[] value)
    {
        samples = value;
    }

    public double GetRatio()
    {
        return ratio;
    }

    public void SetRatio(double value)
    {
        ratio = value;
    }

    public ClipState GetPosition()
    {
        return position;
    }

    public void SetPosition(ClipState value)
    {
        position = value;
    }

    public bool IsVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool value)
    {
        locked = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    /// <summary>
    /// Same sharing rule as values: the array reference is returned unchanged.
    /// </summary>
    public double[] GetKnots()
    {
        return knots;
    }

    /// <summary>
    /// Stores the reference as given. A null value is accepted.
    /// </summary>
    public void SetKnots(double[] value)
    {
        knots = value;
    }

    public double[] GetControls()
    {
        return controls;
    }

    public void SetControls(double[] value)
    {
        controls = value;
    }

    /// <summary>
    /// Copies from source into this object through StyleComparisonHelper.CopyStyle, passing this as
    /// the target.
    /// </summary>
    public void CopyFrom(IRenderSettings2 source)
    {
        StyleComparisonHelper.CopyStyle(this, source);
    }

    /// <summary>
    /// Equality is decided by StyleComparisonHelper.AreStylesEqual with this as the first argument.
    /// Equals and GetHashCode are not overridden here.
    /// </summary>
    public bool IsEqualTo(IRenderSettings2 other)
    {
        return StyleComparisonHelper.AreStylesEqual(this, other);
    }

}
