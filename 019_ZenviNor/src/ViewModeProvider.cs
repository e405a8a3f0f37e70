/// <summary>
/// A mode provider that does nothing: never locked, always reports PathCommand.Default, and ignores
/// projection mode and depth limit.
/// </summary>
internal sealed class ViewModeProvider : IModeProvider
{
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocked()
    {
        return false;
    }

    PathCommand IModeProvider.GetProjectionMode()
    {
        return PathCommand.Default;
    }

    public void SetProjectionMode(PathCommand mode)
    {
    }

    public void SetDepthLimit(int limit)
    {
    }
}
