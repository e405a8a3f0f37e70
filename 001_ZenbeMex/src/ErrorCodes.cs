/// <summary>
/// Maps numeric codes to names held in the string table. GetCodeName has its own string-table entry
/// for each of 0 to 25, 27, 28, 35, 41 to 45, 47 to 51, 54 and 65281, and any other code, such as
/// 26, 46 or a negative value, gets one shared default entry. FormatCode puts the name first, then
/// a fixed piece, the decimal code and a closing piece, so code 7 yields its name followed by those
/// pieces around "7". IsKnownCode lists exactly the codes that have their own case in GetCodeName,
/// so the two switches must be changed together whenever a code is added.
/// </summary>
internal abstract class ErrorCodes
{
    protected ErrorCodes()
    {
    }

    public static string GetCodeName(int enumCode)
    {
        switch (enumCode)
        {
            case 0:
                return StringTable.cgza(1246218203);
            case 1:
                return StringTable.cgza(1246218185);
            case 2:
                return StringTable.cgza(1246218167);
            case 3:
                return StringTable.cgza(1246218130);
            case 4:
                return StringTable.cgza(1246218116);
            case 5:
                return StringTable.cgza(1246218095);
            case 6:
                return StringTable.cgza(1246218066);
            case 7:
                return StringTable.cgza(1246218055);
            case 8:
                return StringTable.cgza(1246218036);
            case 9:
                return StringTable.cgza(1246218009);
            case 10:
                return StringTable.cgza(1246217993);
            case 11:
                return StringTable.cgza(1246217970);
            case 12:
                return StringTable.cgza(1246217947);
            case 13:
                return StringTable.cgza(1246217937);
            case 14:
                return StringTable.cgza(1246217918);
            case 15:
                return StringTable.cgza(1246218985);
            case 16:
                return StringTable.cgza(1246217903);
            case 17:
                return StringTable.cgza(1246217850);
            case 18:
                return StringTable.cgza(1246217826);
            case 19:
                return StringTable.cgza(1246217799);
            case 20:
                return StringTable.cgza(1246217761);
            case 21:
                return StringTable.cgza(1247103384);
            case 22:
                return StringTable.cgza(1246217731);
            case 23:
                return StringTable.cgza(1246217716);
            case 24:
                return StringTable.cgza(1246217687);
            case 25:
                return StringTable.cgza(1246217659);
            case 27:
                return StringTable.cgza(1246217641);
            case 28:
                return StringTable.cgza(1246217622);
            case 35:
                return StringTable.cgza(1246217598);
            case 41:
                return StringTable.cgza(1246217569);
            case 42:
                return StringTable.cgza(1246217556);
            case 43:
                return StringTable.cgza(1246217531);
            case 44:
                return StringTable.cgza(1246217506);
            case 45:
                return StringTable.cgza(1246217501);
            case 47:
                return StringTable.cgza(1246217464);
            case 48:
                return StringTable.cgza(1246217434);
            case 49:
                return StringTable.cgza(1246217416);
            case 50:
                return StringTable.cgza(1246217398);
            case 51:
                return StringTable.cgza(1246217366);
            case 54:
                return StringTable.cgza(1246217350);
            case 65281:
                return StringTable.cgza(1246217322);
            default:
                return StringTable.cgza(1247414067);
        }
    }

    public static string FormatCode(int enumCode)
    {
        return GetCodeName(enumCode) + StringTable.cgza(1247083904) + enumCode.ToString() + StringTable.cgza(1247083896);
    }

    public static bool IsKnownCode(int enumCode)
    {
        switch (enumCode)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 27:
            case 28:
            case 35:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 47:
            case 48:
            case 49:
            case 50:
            case 51:
            case 54:
            case 65281:
                return true;
        }
        return false;
    }
}
