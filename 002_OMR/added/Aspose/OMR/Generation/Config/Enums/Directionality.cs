namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Reading direction of the sheet, which selects the movement vector.
    /// </summary>
    public enum Directionality
    {
        LeftToRight,
        RightToLeft
    }
}
