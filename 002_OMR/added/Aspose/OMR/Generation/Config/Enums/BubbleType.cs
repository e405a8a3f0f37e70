namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Shape of the bubbles drawn for an answer.
    /// </summary>
    public enum BubbleType
    {
        Round,
        Square
    }
}
