/// <summary>
/// Mutable pair of an ArgbColor3 value named units and a float scale, both set by the constructor
/// and changeable through setters.
/// </summary>
internal sealed class UnitScaleInfo
{
    private float scale;
    /// <summary>
    /// The constructor argument always replaces this Transparent initializer.
    /// </summary>
    private ArgbColor3 units = ArgbColor3.Transparent;

    public UnitScaleInfo(ArgbColor3 units, float scale)
    {
        this.units = units;
        this.scale = scale;
    }

    public ArgbColor3 GetUnits()
    {
        return units;
    }

    public void SetUnits(ArgbColor3 value)
    {
        units = value;
    }

    public float GetScale()
    {
        {
            return scale;
        }
    }

    public void SetScale(float value)
    {
        scale = value;
    }
}
