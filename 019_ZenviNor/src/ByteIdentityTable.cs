/// <summary>
/// Holds one shared 256-entry byte table in which each entry equals its own index (table[5] == 5),
/// filled once by the static constructor. GetBytes returns that shared array itself, so a change
/// made through one caller shows up for every instance, and SetIdentityTable replaces the array for
/// all of them.
/// </summary>
internal sealed class ByteIdentityTable : IDataBlock
{
    private static byte[] table;

    static ByteIdentityTable()
    {
        table = new byte[256];
        for (int i = 0; i <= 255; i++)
        {
            GetIdentityTable()[i] = (byte) i;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetBytes()
    {
        return GetIdentityTable();
    }

    public static byte[] GetIdentityTable()
    {
        return table;
    }

    public static void SetIdentityTable(byte[] value)
    {
        table = value;
    }
}
