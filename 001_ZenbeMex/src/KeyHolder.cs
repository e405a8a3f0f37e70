/// <summary>
/// Exposes one static ItemKey2 built once from a string-table entry; the private constructor means
/// no instance can be created.
/// </summary>
internal sealed class KeyHolder
{
    private KeyHolder()
    {
    }

    public static readonly ItemKey2 DefaultKey = new ItemKey2(StringTable.cgza(1246006058));
}
