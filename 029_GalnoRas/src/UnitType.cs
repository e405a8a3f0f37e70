/// <summary>
/// Defines three named class rules, each with an empty second argument, both as shared instances
/// and as factory methods. Each factory builds a fresh rule with the same name and sets an integer
/// value on it. The factories cast SetIntValue's result back with as, so they return null if that
/// method returns another type.
/// </summary>
internal sealed class UnitType : ClassRule
{
    private UnitType(string name) : base(name, string.Empty)
    {
    }

    internal static readonly UnitType Primary = new UnitType(StringTable.Lookup(678605154));
    internal static readonly UnitType Secondary = new UnitType(StringTable.Lookup(678605170));
    internal static readonly UnitType Tertiary = new UnitType(StringTable.Lookup(678605125));

    internal static UnitType PrimaryAt(int value)
    {
        return new UnitType(StringTable.Lookup(678605154)).SetIntValue(value) as UnitType;
    }

    internal static UnitType SecondaryAt(int value)
    {
        return new UnitType(StringTable.Lookup(678605170)).SetIntValue(value) as UnitType;
    }

    internal static UnitType TertiaryAt(int value)
    {
        return new UnitType(StringTable.Lookup(678605125)).SetIntValue(value) as UnitType;
    }
}
