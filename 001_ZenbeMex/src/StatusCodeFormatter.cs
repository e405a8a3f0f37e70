/// <summary>
/// Turns a numeric status code into text read from StringTable.cgza. DescribeCode gives each of the
/// codes 0, 10, 20–22, 30, 40–51, 60, 70–71, 80, 86, 90, 100, 109–116 and 120 its own string. Every
/// other value, negatives included, gets one shared default string. FormatCode puts a fixed piece,
/// the code in decimal and another fixed piece after that description, so an unknown code such as 7
/// still yields the default text with "7" between those pieces. The class is abstract with a
/// protected constructor, and both methods are static, so callers need no instance.
/// </summary>
internal abstract class StatusCodeFormatter
{
    protected StatusCodeFormatter()
    {
    }

    public static string DescribeCode(short code)
    {
        switch (code)
        {
            case 0:
                return StringTable.cgza(1246221255);
            case 10:
                return StringTable.cgza(1246221236);
            case 20:
                return StringTable.cgza(1246221203);
            case 21:
                return StringTable.cgza(1246221190);
            case 22:
                return StringTable.cgza(1246221166);
            case 30:
                return StringTable.cgza(1246221136);
            case 40:
                return StringTable.cgza(1246221116);
            case 41:
                return StringTable.cgza(1246221092);
            case 42:
                return StringTable.cgza(1246221071);
            case 43:
                return StringTable.cgza(1246221041);
            case 44:
                return StringTable.cgza(1246221011);
            case 45:
                return StringTable.cgza(1246220985);
            case 46:
                return StringTable.cgza(1246220967);
            case 47:
                return StringTable.cgza(1246220941);
            case 48:
                return StringTable.cgza(1246220917);
            case 49:
                return StringTable.cgza(1246220900);
            case 50:
                return StringTable.cgza(1246220872);
            case 51:
                return StringTable.cgza(1246220861);
            case 60:
                return StringTable.cgza(1246220833);
            case 70:
                return StringTable.cgza(1246220808);
            case 71:
                return StringTable.cgza(1246220785);
            case 80:
                return StringTable.cgza(1246220765);
            case 90:
                return StringTable.cgza(1246220736);
            case 100:
                return StringTable.cgza(1246220724);
            case 110:
                return StringTable.cgza(1246220701);
            case 111:
                return StringTable.cgza(1246220665);
            case 112:
                return StringTable.cgza(1246220634);
            case 113:
                return StringTable.cgza(1246220610);
            case 114:
                return StringTable.cgza(1246220580);
            case 115:
                return StringTable.cgza(1246220539);
            case 120:
                return StringTable.cgza(1246220512);
            case 86:
                return StringTable.cgza(1246220482);
            case 109:
                return StringTable.cgza(1246220461);
            case 116:
                return StringTable.cgza(1246220437);
            default:
                return StringTable.cgza(1247414067);
        }
    }

    public static string FormatCode(short code)
    {
        return StatusCodeFormatter.DescribeCode(code) + StringTable.cgza(1247083904) + code.ToString() + StringTable.cgza(1247083896);
    }
}
