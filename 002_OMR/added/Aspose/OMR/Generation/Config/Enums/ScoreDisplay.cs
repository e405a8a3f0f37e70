namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Where a question's score is shown.
    /// </summary>
    public enum ScoreDisplay
    {
        Hide,
        DisplayInsideCell,
        DisplayAsExtraColumn
    }
}
