/// <summary>
/// Describes an inclusive range of code points tagged with a RangeKind; the two-argument
/// constructor tags it Undefined. Contains compares a char's numeric value with both bounds, so 'A'
/// (65) lies in BasicLatin, 0 to 127. Empty uses -1 for both bounds, which makes IsUnknown true and
/// Contains false for every char, since a char is never below 0. KnownRanges lists the seven named
/// ranges and leaves out Empty.
/// </summary>
internal sealed class UnicodeRange2
{
    public int FirstCodePoint;
    public int LastCodePoint;
    public RangeKind Script;
    public UnicodeRange2(int firstCodePoint, int lastCodePoint, RangeKind script)
    {
        this.FirstCodePoint = firstCodePoint;
        this.LastCodePoint = lastCodePoint;
        this.Script = script;
    }

    public UnicodeRange2(int firstCodePoint, int lastCodePoint)
    {
        this.FirstCodePoint = firstCodePoint;
        this.LastCodePoint = lastCodePoint;
        this.Script = RangeKind.Undefined;
    }

    public bool Contains(char value)
    {
        return value >= FirstCodePoint && value <= LastCodePoint;
    }

    public bool IsUnknown()
    {
        return FirstCodePoint == -1 || LastCodePoint == -1;
    }

    public static UnicodeRange2 Empty = new UnicodeRange2(-1, -1, RangeKind.Undefined);

    public static UnicodeRange2 BasicLatin = new UnicodeRange2(0, 127, RangeKind.BasicLatin);

    public static UnicodeRange2 Latin1Supplement = new UnicodeRange2(128, 255, RangeKind.Latin1Supplement);

    public static UnicodeRange2 LatinExtendedA = new UnicodeRange2(256, 383, RangeKind.LatinExtendedA);

    public static UnicodeRange2 LatinExtendedB = new UnicodeRange2(384, 591, RangeKind.LatinExtendedB);

    public static UnicodeRange2 Devanagari = new UnicodeRange2(2304, 2431, RangeKind.Devanagari);

    public static UnicodeRange2 Telugu = new UnicodeRange2(3072, 3199, RangeKind.Telugu);

    public static UnicodeRange2 Thai = new UnicodeRange2(3584, 3711, RangeKind.Thai);

    public static readonly UnicodeRange2[] KnownRanges = {
        UnicodeRange2.BasicLatin,
        UnicodeRange2.Latin1Supplement,
        UnicodeRange2.LatinExtendedA,
        UnicodeRange2.LatinExtendedB,
        UnicodeRange2.Devanagari,
        UnicodeRange2.Telugu,
        UnicodeRange2.Thai
    };
}
