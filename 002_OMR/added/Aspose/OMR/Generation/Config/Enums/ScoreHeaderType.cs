namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Role of a score group header column.
    /// </summary>
    public enum ScoreHeaderType
    {
        Question,
        Content,
        Amount,
        Positive,
        Negative
    }
}
