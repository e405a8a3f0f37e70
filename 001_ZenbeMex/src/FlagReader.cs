/// <summary>
/// Reads the single boolean setting PropertyKey2.pcw from the store given to the base class.
/// </summary>
internal sealed class FlagReader : SettingsAccessorBase
{
    public FlagReader(PropertyStore2 store)
        : base(store)
    {
    }

    internal bool IsFlagSet2()
    {
        return (bool)GetValue(PropertyKey2.pcw);
    }
}
