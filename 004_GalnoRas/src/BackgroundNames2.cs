/// <summary>
/// Maps a ConversionContext2 to its background name, and returns "contentBackground" both for
/// Content and for any value other than Layout or Master.
/// </summary>
internal static class BackgroundNames2
{
    internal static string GetBackgroundName(ConversionContext2 backgroundType)
    {
        switch (backgroundType)
        {
            default:
                return "contentBackground";
            case ConversionContext2.Content:
                return "contentBackground";
            case ConversionContext2.Layout:
                return "layoutBackground";
            case ConversionContext2.Master:
                return "masterBackground";
        }
    }
}
