/// <summary>
/// Mutable boolean flag that stays false until SetEnabled changes it.
/// </summary>
internal sealed class FlagHolder2 {
    private bool enabled;

    public FlagHolder2()
    {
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
