namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// What happens to a word wider than its area; NotSet takes the page setting.
    /// </summary>
    public enum LongWordHandling
    {
        NotSet,
        DrawOver,
        Hyphenation,
        ThrowException
    }
}
