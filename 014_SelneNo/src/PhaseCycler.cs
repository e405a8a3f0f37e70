/// <summary>
/// Alternates Phase between 0 and 1, pairing each phase with a black or white ARGB code in
/// ChannelCodes and a threshold of 0 or 25500; inverted swaps the order of both pairs. Reset
/// advances the phase and increments Count, ResetPhase returns to 0, PeekNextPhase gives the next
/// phase without changing it, and GetCount returns Phase.
/// </summary>
internal class PhaseCycler
{
    protected readonly int[] ChannelCodes;

    protected int[] Histogram;
    protected int Count;
    protected int Phase;
    private readonly int[] thresholds;

    public PhaseCycler(int size, bool inverted)
    {
        if (inverted)
        {
            ChannelCodes = new int[] { ColorUtils.GetWhiteArgb(), ColorUtils.GetBlackArgb() };
            thresholds = new int[2] { 25500, 0 };
        }
        else
        {
            ChannelCodes = new int[] { ColorUtils.GetBlackArgb(), ColorUtils.GetWhiteArgb() };
            thresholds = new int[2] { 0, 25500 };
        }
        Histogram = new int[size + 1];
    }

    public int GetThreshold()
    {
        return thresholds[Phase];
    }

    public int PeekNextPhase()
    {
        int p = Phase;
        StepPhase(ref p);
        return p;
    }

    public int GetCount()
    {
        return Phase;
    }

    public int[] GetValues()
    {
        return Histogram;
    }

    public void ResetPhase()
    {
        Phase = 0;
    }

    public void Reset()
    {
        ++Count;
        StepPhase(ref Phase);
    }

    protected void StepPhase(ref int phase)
    {
        ++phase;
        if (phase == 2)
            phase = 0;
    }
}
