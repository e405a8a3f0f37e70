/// <summary>
/// Stores a single integer setting with a plain getter and setter.
/// </summary>
internal sealed class IntValueHolder2 : SettingsBase
{

    private int value;

    public int GetValue()
    {
        return value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

}
