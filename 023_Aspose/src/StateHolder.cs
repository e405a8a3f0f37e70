/// <summary>
/// Holds an integer and a flag with plain getters and setters. They start at zero and false, and no
/// value is checked.
/// </summary>
internal sealed class StateHolder
{
    private int value;
    private bool enabled;

    public StateHolder()
    {
    }

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool isEnabled)
    {
        enabled = isEnabled;
    }
}
