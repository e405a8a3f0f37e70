/// <summary>
/// Holds a line weight, a pattern color and a dash array given at construction; only the weight can
/// change afterwards, because the other two setters are private. The dash array is kept by
/// reference.
/// </summary>
[Label]
internal sealed class StyleParameters
{
    private float weight;
    private ArgbColor pattern;
    private float[] dashes;

    public StyleParameters(float weight, ArgbColor pattern, float[] dashes)
    {
        this.SetWeight(weight);
        this.SetPattern(pattern);
        this.SetDashes(dashes);
    }

    public float GetWeight()
    {
        return this.weight;
    }

    public void SetWeight(float value)
    {
        this.weight = value;
    }

    public ArgbColor GetPattern()
    {
        return this.pattern;
    }

    private void SetPattern(ArgbColor value)
    {
        this.pattern = value;
    }

    public float[] GetDashes()
    {
        return this.dashes;
    }

    private void SetDashes(float[] value)
    {
        this.dashes = value;
    }
}
