/// <summary>
/// Settings object with a single boolean flag that starts disabled, is read by IsEnabled and is
/// changed by SetEnabled.
/// </summary>
internal sealed class FlagState : SettingsBase
{
    public FlagState()
    {
        this.SetEnabled(false);
    }

    public static FlagState Create()
    {
        return new FlagState();
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    private bool enabled;
}
