/// <summary>
/// Holds an integer level and a float ratio with plain accessors; neither setter checks ranges.
/// </summary>
internal sealed class LayerOptions : FilterPrimitive
{
    private int level;
    private float ratio;

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public float GetRatio()
    {
        return this.ratio;
    }

    public void SetRatio(float value)
    {
        this.ratio = value;
    }
}
