/// <summary>
/// Holds five immutable settings fixed in the constructor, with defaults of three bands, threshold
/// 97, max value 255, scale 1.4 and ten iterations, and reads them back through one getter each;
/// nothing here checks the values or relates them to each other.
/// </summary>
internal sealed class CodecSettings : ProviderBase
{
    private readonly int threshold;
    private readonly int maxValue;
    private readonly float scale;
    private readonly int bandCount;
    private readonly int iterations;
    public CodecSettings(int bandCount = 3, int threshold = 97, int maxValue = 255,
        float scale = 1.4f, int iterations = 10)
    {
        this.bandCount = bandCount;
        this.threshold = threshold;
        this.maxValue = maxValue;
        this.scale = scale;
        this.iterations = iterations;
    }

    public int GetThreshold()
    {
        return threshold;
    }

    public int GetMaxValue()
    {
        return maxValue;
    }

    public float GetScale()
    {
        return scale;
    }

    public int GetBandCount()
    {
        return bandCount;
    }

    public int GetIterations()
    {
        return iterations;
    }
}
