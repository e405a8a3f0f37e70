namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Side of the answer text the bubble is drawn on; NONE takes Left.
    /// </summary>
    public enum BubblePositionType
    {
        NONE,
        Left,
        Right
    }
}
