/// <summary>
/// A ClassRule built from a looked-up name and an empty second argument, with shared Primary and
/// Secondary instances. The From methods each build a fresh instance and cast the setter's result
/// with as, which yields null if that result is not a UnitValue.
/// </summary>
internal sealed class UnitValue : ClassRule
{
    private UnitValue(string name) : base(name, string.Empty)
    {
    }

    public static readonly UnitValue Primary = new UnitValue(StringTable.Lookup(678604869));

    public static readonly UnitValue Secondary = new UnitValue(StringTable.Lookup(678606763));

    internal static UnitValue FromIndex(int index)
    {
        return new UnitValue(StringTable.Lookup(678604869)).SetIntValue(index) as UnitValue;
    }

    internal static UnitValue FromName(string name)
    {
        return new UnitValue(StringTable.Lookup(678604869)).WithValue(name) as UnitValue;
    }

    internal static UnitValue FromSecondaryIndex(int index)
    {
        return new UnitValue(StringTable.Lookup(678606763)).SetIntValue(index) as UnitValue;
    }
}
