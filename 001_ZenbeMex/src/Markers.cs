/// <summary>
/// Two shared ItemKey2 keys built once from string-table entries.
/// </summary>
internal static class Markers
{
    public static readonly ItemKey2 DefaultKey = new ItemKey2(StringTable.cgza(1245983501));
    public static readonly ItemKey2 FallbackKey = new ItemKey2(StringTable.cgza(1245983471));
}
