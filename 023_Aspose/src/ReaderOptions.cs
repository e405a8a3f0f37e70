/// <summary>
/// Has no members besides an empty public constructor, so it holds no state.
/// </summary>
internal sealed class ReaderOptions
{
    public ReaderOptions()
    {
    }
}
