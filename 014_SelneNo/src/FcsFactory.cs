/// <summary>
/// Factory for block visibility grip objects.
/// </summary>
[Label]
internal sealed class FcsFactory : IPageSource
{
    /// <summary>
    /// Each call returns a new, empty block visibility grip object.
    /// </summary>
    public CadEntity8 GetPage()
    {
        return new CadBlockVisibilityGripObject();
    }
}
