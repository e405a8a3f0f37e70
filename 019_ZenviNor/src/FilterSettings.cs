/// <summary>
/// Filter values with their kind and scales.
/// </summary>
internal sealed class FilterSettings
{
    private float[] values;
    private CadEnumType kind;
    /// <summary>
    /// Both scales start at 50, and only the four-argument constructor can change them during
    /// construction.
    /// </summary>
    private float scaleX = 50f;
    private float scaleY = 50f;

    public FilterSettings(float[] values)
    {
        Initialize();
        this.values = values;
    }

    public FilterSettings(float[] values, CadEnumType kind)
    {
        Initialize();
        this.values = values;
        this.kind = kind;
    }

    /// <summary>
    /// A scale above -1 replaces the default, so passing -1 or less keeps 50.
    /// </summary>
    public FilterSettings(float[] values, CadEnumType kind, float scaleX, float scaleY)
    {
        Initialize();
        this.values = values;
        this.kind = kind;
        if (scaleX > -1f)
        {
            this.scaleX = scaleX;
        }

        if (scaleY > -1f)
        {
            this.scaleY = scaleY;
        }
    }

    /// <summary>
    /// Every constructor calls this first and then overwrites kind whenever a kind is given.
    /// </summary>
    private void Initialize()
    {
        kind = default(CadEnumType);
    }

    public float[] GetValues()
    {
        return values;
    }

    public void SetValues(float[] value)
    {
        values = value;
    }

    public CadEnumType GetKind()
    {
        return kind;
    }

    public void SetKind(CadEnumType value)
    {
        kind = value;
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(float value)
    {
        scaleX = value;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(float value)
    {
        scaleY = value;
    }

    /// <summary>
    /// The clone shares the same values array rather than a copy, so changes to its elements show
    /// in both objects.
    /// </summary>
    public object CloneSettings()
    {
        return new FilterSettings(values, kind, scaleX, scaleY);
    }

    public override int GetHashCode()
    {
        int prime = 31;
        int result = 1;
        // The float scales are hashed by their values, so the hash is consistent with Equals below.
        result = prime * result + scaleY.GetHashCode();
        // The array contributes its reference hash, which matches the reference comparison made in
        // Equals.
        result = prime * result + values.GetHashCode();
        result = prime * result + scaleX.GetHashCode();
        result = prime * result + kind.GetHashCode();
        return result;
    }

    /// <summary>
    /// Only objects of exactly this runtime type can be equal. The arrays match only when they are
    /// the same instance or both null. The scales use float.Equals, under which NaN equals NaN.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        FilterSettings other = (FilterSettings)obj;
        if (!scaleY.Equals(other.scaleY))
        {
            return false;
        }

        if (!object.Equals(values, other.values))
        {
            return false;
        }

        if (!scaleX.Equals(other.scaleX))
        {
            return false;
        }

        if (kind != other.kind)
        {
            return false;
        }

        return true;
    }
}
