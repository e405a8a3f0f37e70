namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Bubble diameter class; zero means unset (DefaultSetter.BubbleSizeOrDefault).
    /// </summary>
    public enum BubbleSize
    {
        Extrasmall = 1,
        Small,
        Normal,
        Large,
        Extralarge
    }
}
