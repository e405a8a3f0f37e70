/// <summary>
/// Stores one int and one flag behind typed getters and setters; the private object-typed accessors
/// box on read and cast on write, so a null or wrongly typed object passed to them throws.
/// </summary>
internal sealed class SettingsHolder2 : ElementContainer
{
    private int storedInt;

    private bool storedFlag;

    public int GetStoredInt()
    {
        return this.storedInt;
    }

    public void SetStoredInt(int value)
    {
        this.storedInt = value;
    }

    public bool GetStoredFlag()
    {
        return this.storedFlag;
    }

    public void SetStoredFlag(bool value)
    {
        this.storedFlag = value;
    }

    private object GetStoredIntValue()
    {
        return this.GetStoredInt();
    }

    private void SetStoredIntValue(object value)
    {
        this.SetStoredInt((int)value);
    }

    private object GetStoredFlagValue()
    {
        return this.GetStoredFlag();
    }

    private void SetStoredFlagValue(object value)
    {
        this.SetStoredFlag((bool)value);
    }
}
