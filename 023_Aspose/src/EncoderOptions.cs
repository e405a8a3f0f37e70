/// <summary>
/// Holds five encoder settings fixed at construction: a fast-mode flag, minimum and maximum
/// lengths, a window size and a float threshold. Their defaults are false, 10, 90, 240 and 1.7.
/// Every field is readonly, so the getters return exactly the constructor values and nothing can
/// alter them afterwards.
/// </summary>
internal sealed class EncoderOptions : ResourceBase
{
    private readonly bool fastMode;

    private readonly int minLength;

    private readonly int maxLength;

    private readonly int windowSize;

    private readonly float threshold;

    public EncoderOptions(bool fastMode = false, int minLength = 10, int maxLength = 90, int windowSize = 240, float threshold = 1.7f)
    {
        this.fastMode = fastMode;
        this.minLength = minLength;
        this.maxLength = maxLength;
        this.windowSize = windowSize;
        this.threshold = threshold;
    }
    public bool IsFastMode()
    {
        return fastMode;
    }
    public int GetMinLength()
    {
        return minLength;
    }
    public int GetMaxLength()
    {
        return maxLength;
    }
    public int GetWindowSize()
    {
        return windowSize;
    }
    public float GetThreshold()
    {
        return threshold;
    }
}
