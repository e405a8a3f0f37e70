/// <summary>
/// Non-instantiable holder of three strings looked up from StringTable by number and two fixed
/// integer codes.
/// </summary>
[ConstantsMarker]
internal sealed class LabelConstants
{
    private LabelConstants()
    {
    }

    public static readonly string KeyA = StringTable.szd(1625565656);

    public static readonly string KeyB = StringTable.szd(1625565656);

    public static readonly string KeyC = StringTable.szd(1625565652);

    public static readonly int FirstCode = 0x1A;

    public static readonly int SecondCode = 0x0B;
}
