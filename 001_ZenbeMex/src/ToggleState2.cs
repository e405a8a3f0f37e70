/// <summary>
/// Holds two flags that start as false. The shared Instance has public setters, so any caller can
/// change its flags.
/// </summary>
sealed class ToggleState2
{
    private bool primary;
    private bool secondary;

    public ToggleState2()
    {
    }

    internal static readonly ToggleState2 Instance = new ToggleState2();

    public bool Primary()
    {
        return primary;
    }

    public void Primary(bool value)
    {
        primary = value;
    }

    public bool Secondary()
    {
        return secondary;
    }

    public void Secondary(bool value)
    {
        secondary = value;
    }
}
