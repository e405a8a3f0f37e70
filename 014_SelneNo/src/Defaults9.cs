/// <summary>
/// Exposes fixed string-table keys and two integers as static readonly fields; FirstKey and
/// SecondKey read the same string-table entry.
/// </summary>
[Label]
internal sealed class Defaults9
{
    private Defaults9()
    {
    }

    public static readonly string FirstKey = StringTable.GetString(1523015396);

    public static readonly string SecondKey = StringTable.GetString(1523015396);

    public static readonly string ThirdKey = StringTable.GetString(1523015174);

    public static readonly int FirstValue = 26;

    public static readonly int SecondValue = 10;
}
