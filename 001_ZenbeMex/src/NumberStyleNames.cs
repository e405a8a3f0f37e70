/*
 * Translates between number-style codes and their names through one NameCodeTable, which the
 * static constructor fills. GetStyleName first swaps a few styles for another style, looks up the
 * resulting code and gives string.Empty when none is registered. ParseStyleName maps a name back
 * and gives code 255 when the name is unknown.
 */
using ZenbeMex;

internal static class NumberStyleNames
{
    private static readonly NameCodeTable names;

    static NumberStyleNames()
    {
        // The table has to exist before RegisterNames fills it, and the static constructor does
        // both before any lookup can run.
        names = new NameCodeTable(true);
        RegisterNames();
    }

    internal static string GetStyleName(ZenbeMex.NumberStyle d)
    {
        // The swap is one-way: Bullet, ArabicHalfWidth and SimpChinNum4 all come out under
        // Arabic's name. ParseStyleName on that result therefore returns Arabic's code, not the
        // original style.
        switch (d)
        {
            case ZenbeMex.NumberStyle.ArabicFullWidth:
                d = ZenbeMex.NumberStyle.DecimalFullWidth;
                break;
            case ZenbeMex.NumberStyle.ArabicHalfWidth:
            case ZenbeMex.NumberStyle.Bullet:
            case ZenbeMex.NumberStyle.SimpChinNum4:
                d = ZenbeMex.NumberStyle.Arabic;
                break;
            case ZenbeMex.NumberStyle.GB3:
                d = ZenbeMex.NumberStyle.NumberInCircle;
                break;
        }
        return names.GetNameOr((int)d, string.Empty);
    }

    internal static ZenbeMex.NumberStyle ParseStyleName(string d)
    {
        // byte.MaxValue is the fallback code, and it is also registered below with an empty name,
        // so GetStyleName for code 255 gives string.Empty too.
        return (ZenbeMex.NumberStyle)names.GetCodeOr(d, byte.MaxValue);
    }

    private static void RegisterNames()
    {
        // Names come from StringTable2 by integer key. Codes 14, 15, 23, 28 and 40 get no entry,
        // so a style with one of those codes yields string.Empty unless the switch above has
        // swapped it.
        names.Add(0, StringTable2.Lookup(-2076898735));
        names.Add(1, StringTable2.Lookup(-2076887810));
        names.Add(2, StringTable2.Lookup(-2076873754));
        names.Add(3, StringTable2.Lookup(-2076887882));
        names.Add(4, StringTable2.Lookup(-2076887082));
        names.Add(5, StringTable2.Lookup(-2076577370));
        names.Add(6, StringTable2.Lookup(-2076577331));
        names.Add(7, StringTable2.Lookup(-2076577302));
        names.Add(8, StringTable2.Lookup(-2076577782));
        names.Add(9, StringTable2.Lookup(-2076577729));
        names.Add(10, StringTable2.Lookup(-2076577704));
        names.Add(11, StringTable2.Lookup(-2076577677));
        names.Add(12, StringTable2.Lookup(-2076577636));
        names.Add(13, StringTable2.Lookup(-2076577603));
        names.Add(16, StringTable2.Lookup(-2076577570));
        names.Add(17, StringTable2.Lookup(-2076577537));
        names.Add(18, StringTable2.Lookup(-2076577006));
        names.Add(19, StringTable2.Lookup(-2076576973));
        names.Add(20, StringTable2.Lookup(-2076576932));
        names.Add(21, StringTable2.Lookup(-2076576899));
        names.Add(22, StringTable2.Lookup(-2076576866));
        names.Add(24, StringTable2.Lookup(-2076576896));
        names.Add(25, StringTable2.Lookup(-2076576863));
        names.Add(26, StringTable2.Lookup(-2076576830));
        names.Add(27, StringTable2.Lookup(-2076576797));
        names.Add(29, StringTable2.Lookup(-2076577268));
        names.Add(30, StringTable2.Lookup(-2076577235));
        names.Add(31, StringTable2.Lookup(-2076577202));
        names.Add(32, StringTable2.Lookup(-2076577169));
        names.Add(33, StringTable2.Lookup(-2076577150));
        names.Add(34, StringTable2.Lookup(-2076577063));
        names.Add(35, StringTable2.Lookup(-2076577030));
        names.Add(36, StringTable2.Lookup(-2076576493));
        names.Add(37, StringTable2.Lookup(-2076576472));
        names.Add(38, StringTable2.Lookup(-2076576441));
        names.Add(39, StringTable2.Lookup(-2076576416));
        names.Add(41, StringTable2.Lookup(-2076576327));
        names.Add(42, StringTable2.Lookup(-2076576292));
        names.Add(43, StringTable2.Lookup(-2076576259));
        names.Add(44, StringTable2.Lookup(-2076576740));
        names.Add(45, StringTable2.Lookup(-2076576713));
        names.Add(46, StringTable2.Lookup(-2076576688));
        names.Add(47, StringTable2.Lookup(-2076576655));
        names.Add(48, StringTable2.Lookup(-2076576622));
        names.Add(49, StringTable2.Lookup(-2076576589));
        names.Add(50, StringTable2.Lookup(-2076576548));
        names.Add(51, StringTable2.Lookup(-2076576515));
        names.Add(52, StringTable2.Lookup(-2076575970));
        names.Add(53, StringTable2.Lookup(-2076575945));
        names.Add(54, StringTable2.Lookup(-2076575920));
        names.Add(55, StringTable2.Lookup(-2076575887));
        names.Add(56, StringTable2.Lookup(-2076575870));
        names.Add(57, StringTable2.Lookup(-2076575777));
        names.Add(58, StringTable2.Lookup(-2076575752));
        names.Add(59, StringTable2.Lookup(-2076576231));
        // As a result, ParseStyleName on an empty string ends at 255 whether or not the table
        // matches it, the same code as for an unknown name.
        names.Add(byte.MaxValue, string.Empty);
    }
}
