/// <summary>
/// Maps a value to a scale: LookupScale takes the first threshold in sThresholds at or above the
/// value and returns the sScales entry at that threshold's index, or DefaultScale if none
/// qualifies.
/// </summary>
internal static class ResolutionTable
{
    private static System.Collections.ArrayList sThresholds;
    private static System.Collections.ArrayList sValues;
    private static System.Collections.ArrayList sScales;

    internal static float DefaultScale;

    internal static float LookupScale(float value)
    {
        foreach (float threshold in sThresholds)
        {
            if (threshold >= value)
            {
                return (float)sScales[sThresholds.IndexOf((object)threshold)];
            }
        }

        return DefaultScale;
    }
}
