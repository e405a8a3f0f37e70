sealed partial class ParameterSetProvider : CodecBase
{
    /// <summary>
    /// The code arrays are static and readonly, so every instance shares one set. A value may
    /// appear in several arrays, such as 6291001 in five of them, and each table receives its own
    /// array.
    /// </summary>
    static readonly uint[] FirstTableCodes = { 6291001, 6291122, 6291218 };
    static readonly uint[] ThirdTableCodes = { 6291001, 262587 };
    static readonly uint[] SecondTableCodes = { 6291010, 6291138, 6291218 };
    static readonly uint[] FourthTableCodes = { 6291001, 65533, 409259, 458879, 6291065, 6291122, 6291152, 6291218 };
    static readonly uint[] SixthTableCodes = { 2, 9, 6291065, 6291122, 6291218 };
    static readonly uint[] SeventhTableCodes = { 1, 2, 4, 6291128, 6291292, 3145856 };
    static readonly uint[] FifthTableCodes = { 6291001, 9, 6291139, 6291217 };
    static readonly uint[] EighthTableCodes = { 6291001, 262587, 1048383 };
    /// <summary>
    /// Builds eight lookup tables, pairing each with the array of matching name. Static arrays are
    /// initialized before any constructor runs, so none is null here.
    /// </summary>
    public ParameterSetProvider()
    {
        FirstTable = new LookupTable(20, 0x80, 4, FirstTableCodes);
        SecondTable = new LookupTable(21, 0x80, 4, SecondTableCodes);
        // Third and Eighth are the only tables given 0x1 rather than 0x80 or 0x81.
        ThirdTable = new LookupTable(0, 0x1, 4, ThirdTableCodes);
        // The remaining five tables take 5 as third argument instead of 4.
        FourthTable = new LookupTable(4, 0x81, 5, FourthTableCodes);
        FifthTable = new LookupTable(4, 0x81, 5, FifthTableCodes);
        SixthTable = new LookupTable(5, 0x81, 5, SixthTableCodes);
        SeventhTable = new LookupTable(1, 0x81, 5, SeventhTableCodes);
        EighthTable = new LookupTable(4, 0x1, 5, EighthTableCodes);
    }
}
