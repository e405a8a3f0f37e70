/// <summary>
/// Holds a private static IntDictionary that maps 27 integer keys to integer values, filled once by
/// the static constructor; nothing else is declared in this class.
/// </summary>
internal sealed class Windows1252Table : CharacterClass
{
    private static readonly IntDictionary QlzEncodingDictionary;
    /// <summary>
    /// The runtime runs the static constructor once, before the type is first used, so the table is
    /// complete before any code can read it.
    /// </summary>
    static Windows1252Table()
    {
        QlzEncodingDictionary = new IntDictionary();
        // Each Add pairs the first argument as key with the second as its value; all entries are
        // fixed at compile time.
        QlzEncodingDictionary.Add(0x20AC, 0xF080);
        QlzEncodingDictionary.Add(0x201A, 0xF082);
        QlzEncodingDictionary.Add(0x0192, 0xF083);
        QlzEncodingDictionary.Add(0x201E, 0xF084);
        QlzEncodingDictionary.Add(0x2026, 0xF085);
        QlzEncodingDictionary.Add(0x2020, 0xF086);
        QlzEncodingDictionary.Add(0x2021, 0xF087);
        QlzEncodingDictionary.Add(0x02C6, 0xF088);
        QlzEncodingDictionary.Add(0x2030, 0xF089);
        QlzEncodingDictionary.Add(0x0160, 0xF08A);
        QlzEncodingDictionary.Add(0x2039, 0xF08B);
        QlzEncodingDictionary.Add(0x0152, 0xF08C);
        QlzEncodingDictionary.Add(0x017D, 0xF08E);
        QlzEncodingDictionary.Add(0x2018, 0xF091);
        QlzEncodingDictionary.Add(0x2019, 0xF092);
        QlzEncodingDictionary.Add(0x201C, 0xF093);
        QlzEncodingDictionary.Add(0x201D, 0xF094);
        QlzEncodingDictionary.Add(0x2022, 0xF095);
        QlzEncodingDictionary.Add(0x2013, 0xF096);
        QlzEncodingDictionary.Add(0x2014, 0xF097);
        QlzEncodingDictionary.Add(0x02DC, 0xF098);
        QlzEncodingDictionary.Add(0x2122, 0xF099);
        QlzEncodingDictionary.Add(0x0161, 0xF09A);
        QlzEncodingDictionary.Add(0x203A, 0xF09B);
        QlzEncodingDictionary.Add(0x0153, 0xF09C);
        QlzEncodingDictionary.Add(0x017E, 0xF09E);
        QlzEncodingDictionary.Add(0x0178, 0xF09F);
    }
}
