/// <summary>
/// Holds six shared ItemKey2 keys, each created once from a string-table entry when the type is
/// first used. The protected constructor allows only subclasses to create instances.
/// </summary>
internal abstract class StandardPropertyKeys
{
    protected StandardPropertyKeys()
    {
    }

    public static readonly ItemKey2 PrimaryKeyName = new ItemKey2(StringTable.cgza(1245983765));

    public static readonly ItemKey2 SecondaryKeyName = new ItemKey2(StringTable.cgza(1245981685));

    public static readonly ItemKey2 ThirdKeyName = new ItemKey2(StringTable.cgza(1245981653));

    public static readonly ItemKey2 FourthKeyName = new ItemKey2(StringTable.cgza(1245981621));

    public static readonly ItemKey2 FifthKeyName = new ItemKey2(StringTable.cgza(1245981589));

    public static readonly ItemKey2 SixthKeyName = new ItemKey2(StringTable.cgza(1245981557));
}
