/// <summary>
/// SizedFilter holding an integer level and a float weight, each a plain field starting at zero.
/// </summary>
internal sealed class StyleSettings : SizedFilter
{
    private int level;

    private float weight;

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public float GetWeight()
    {
        return weight;
    }

    public void SetWeight(float value)
    {
        weight = value;
    }
}
