/// <summary>
/// Fills one shared ChangeList with 27 pairs, each pairing a character code with a code in the
/// 0xF080–0xF09F range, and every instance passes that same list to EncodingBase.
/// </summary>
internal sealed class Windows1252PuaMap : EncodingBase
{
    //---Static members----------------
    private static readonly ChangeList map;
    //---Constructors-----------------

    public Windows1252PuaMap() : base(map)
    {
    }

    /// <summary>
    /// The static constructor runs before the first instance is created, so map is already filled
    /// when the instance constructor passes it to the base.
    /// </summary>
    static Windows1252PuaMap()
    {
        map = new ChangeList();
        // Second values run from 0xF080 to 0xF09F but skip F081, F08D, F08F, F090 and F09D, which
        // get no pair.
        map.Add(0x20ac, 0xF080);
        map.Add(0x201A, 0xF082);
        map.Add(0x0192, 0xF083);
        map.Add(0x201E, 0xF084);
        map.Add(0x2026, 0xF085);
        map.Add(0x2020, 0xF086);
        map.Add(0x2021, 0xF087);
        map.Add(0x02C6, 0xF088);
        map.Add(0x2030, 0xF089);
        map.Add(0x0160, 0xF08A);
        map.Add(0x2039, 0xF08B);
        map.Add(0x0152, 0xF08C);
        map.Add(0x017D, 0xF08E);
        map.Add(0x2018, 0xF091);
        map.Add(0x2019, 0xF092);
        map.Add(0x201C, 0xF093);
        map.Add(0x201D, 0xF094);
        map.Add(0x2022, 0xF095);
        map.Add(0x2013, 0xF096);
        map.Add(0x2014, 0xF097);
        map.Add(0x02DC, 0xF098);
        map.Add(0x2122, 0xF099);
        map.Add(0x0161, 0xF09A);
        map.Add(0x203A, 0xF09B);
        map.Add(0x0153, 0xF09C);
        map.Add(0x017E, 0xF09E);
        map.Add(0x0178, 0xF09F);
    }
}
