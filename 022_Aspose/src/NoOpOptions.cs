/// <summary>
/// Toggle-state implementation that always reports disabled and not hidden, and ignores both
/// setters.
/// </summary>
internal sealed class NoOpOptions : IToggleState
{
    public NoOpOptions()
    {
    }
    public bool IsEnabled()
    {
        return false;
    }
    public bool IsHidden()
    {
        return false;
    }
    public void SetEnabledState(string value)
    {
    }
    public void SetHiddenState(string value)
    {
    }
}
