/// <summary>
/// Holds one boolean flag, read and set through the two IsActive overloads.
/// </summary>
internal sealed class ActivationSetting : SettingsBase
{
    private bool isActive;
    public bool IsActive()
    {
        return isActive;
    }

    public void IsActive(bool value)
    {
        isActive = value;
    }
}
