/// <summary>
/// Holds one boolean flag, set by the constructor and changeable later through SetEnabled.
/// </summary>
internal sealed class FlagState2
{
    private bool enabled;
    public FlagState2(bool value)
    {
        enabled = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}
