/// <summary>
/// Holds a fixed set of static resource keys: the base key taken from DateTypes.Default, and nine
/// keys each built by extending it with a name looked up in StringTable2. Static field initializers
/// run in textual order, so BaseKey is assigned before the derived keys read it. The class is
/// abstract with a protected constructor, so it serves only as a holder of these shared values or
/// as a base type.
/// </summary>
internal abstract class KeyRegistry2
{
    protected KeyRegistry2()
    {
    }

    public static readonly ResourceKey2 BaseKey = DateTypes.Default;

    public static readonly ResourceKey2 DerivedKeyOne = BaseKey.Extend(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 DerivedKeyTwo = BaseKey.Extend(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 DerivedKeyThree = BaseKey.Extend(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 DerivedKeyFour = BaseKey.Extend(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 DerivedKeyFive = BaseKey.Extend(StringTable2.Lookup(-2076985968));
    public static readonly ResourceKey2 DerivedKeySix = BaseKey.Extend(StringTable2.Lookup(-2076779524));
    public static readonly ResourceKey2 DerivedKeySeven = BaseKey.Extend(StringTable2.Lookup(-2076779135));
    public static readonly ResourceKey2 DerivedKeyEight = BaseKey.Extend(StringTable2.Lookup(-2076985976));
    public static readonly ResourceKey2 DerivedKeyNine = BaseKey.Extend(StringTable2.Lookup(-2076985984));
}
