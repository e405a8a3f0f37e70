/// <summary>
/// An IToggle storing one boolean that starts false, read by IsEnabled and written by SetEnabled.
/// </summary>
internal sealed class FlagState : IToggle
{
    private bool enabled;

    public FlagState()
    {
        this.SetEnabled(false);
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }
}
