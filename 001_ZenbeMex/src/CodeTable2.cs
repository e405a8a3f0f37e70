/// <summary>
/// Maps short codes to display names and sizes through static lookups. Codes 0 to 6 and 8 each have
/// their own name, and any other code gets a shared fallback name. GetCodeSize gives 16, 20, 28,
/// 32, 48 or 64 for codes 1 to 6 and -1 for anything else, so code 8 counts as small under
/// IsSmallCode yet has no size. FormatCode puts the numeric code between two table strings after
/// the name. IsExtendedRange accepts 224 through 255 inclusive.
/// </summary>
internal abstract class CodeTable2
{
    protected CodeTable2()
    {
    }

    public static string GetCodeName(short code)
    {
        switch (code)
        {
            case 0:
                return StringTable.Get(1247103498);
            case 1:
                return StringTable.Get(1246072319);
            case 2:
                return StringTable.Get(1246072445);
            case 3:
                return StringTable.Get(1246072426);
            case 4:
                return StringTable.Get(1246072421);
            case 5:
                return StringTable.Get(1246072400);
            case 6:
                return StringTable.Get(1246072387);
            case 8:
                return StringTable.Get(1246214667);
            default:
                return StringTable.Get(1247414067);
        }
    }

    public static int GetCodeSize(short code)
    {
        switch (code)
        {
            case 1:
                return 16;
            case 2:
                return 20;
            case 3:
                return 28;
            case 4:
                return 32;
            case 5:
                return 48;
            case 6:
                return 64;
            default:
                return -1;
        }
    }

    public static string FormatCode(short code)
    {
        return GetCodeName(code) + StringTable.Get(1247083904) + code.ToString() + StringTable.Get(1247083896);
    }

    public static bool IsExtendedRange(short code)
    {
        return code >= 224 && code <= 255;
    }

    public static bool IsSmallCode(short code)
    {
        if ((code >= 1 && code <= 6) || code == 8)
        {
            return true;
        }
        return false;
    }
}
