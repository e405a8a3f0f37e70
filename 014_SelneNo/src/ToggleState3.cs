/// <summary>
/// A plain mutable pair of an integer value and an enabled flag, with getters and setters.
/// </summary>
internal sealed class ToggleState3
{
    private int value;
    private bool enabled;

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int a)
    {
        value = a;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool a)
    {
        enabled = a;
    }
}
