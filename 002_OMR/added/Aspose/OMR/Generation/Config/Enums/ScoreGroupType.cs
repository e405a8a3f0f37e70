namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Layout of a score group.
    /// </summary>
    public enum ScoreGroupType
    {
        Vertical,
        Maximized,
        Percentage
    }
}
