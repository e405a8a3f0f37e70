/// <summary>
/// Provides descriptions for error codes.
/// </summary>
internal abstract class ErrorCatalog
{
    /// <summary>
    /// Returns the description of the specified code.
    /// </summary>
    public static string GetDescription(short code)
    {
        // Codes are not contiguous, and any code without a case, negative ones included, gets the
        // default text. Some codes share a text, such as 40 and 41, so only GetDescriptionWithCode
        // keeps them apart.
        switch (code)
        {
            case 0:
                return "QRSTUV";
            case 10:
                return "KLMNOP";
            case 20:
                return "abcdef";
            case 21:
                return "fghijklm";
            case 22:
                return "ghijklmnopq";
            case 30:
                return "hijklmnopq";
            case 40:
                return "ijklmnopqr";
            case 41:
                return "ijklmnopqr";
            case 42:
                return "jstuvwxyz";
            case 43:
                return "ebfghijklmn";
            case 44:
                return "fghijklmnop";
            case 45:
                return "efghijklmn";
            case 46:
                return "hijklmnopqr";
            case 47:
                return "ghijklmnop";
            case 48:
                return "jklmnopqrs";
            case 49:
                return "jklmnopqrstuvwx";
            case 50:
                return "jklmnopqrstuv";
            case 51:
                return "klmnopqrstuvw";
            case 60:
                return "fcdefg";
            case 70:
                return "ghijklm";
            case 71:
                return "hijklmn";
            case 80:
                return "hijklmn";
            case 90:
                return "jklmnopq";
            case 100:
                return "jklmnopqrst";
            case 110:
                return "jklmnopqrstuv";
            case 111:
                return "jklmnopqrstuvw";
            case 112:
                return "klmnopqrstuv";
            case 113:
                return "JKLMNOPQRSTUVWXYZ";
            case 114:
                return "jklmnopqrstuvwxyz";
            case 115:
                return "haptcdefg";
            case 120:
                return "lmnopqrstuvw";
            case 86:
                return "MNOPQR";
            case 109:
                return "jklmnopqrstu";
            case 116:
                return "hbfghijklm";
            // Used for every unlisted code, for example 5, 52 or -1. The caller gets this text
            // rather than an exception or null.
            default:
                return "op⁫info此_attempt尋n扢夯位occ at mo있ment蚠伿fla ,XmlUtlsgive S걁";
        }
    }

    /// <summary>
    /// Returns the description of the specified code followed by the code in parentheses.
    /// </summary>
    public static string GetDescriptionWithCode(short code)
    {
        // Joins the text, a space and the code in parentheses. Code 10 yields the text for 10
        // followed by " (10)", and an unlisted code 7 yields the default text followed by " (7)".
        return GetDescription(code) + "\u0020(" + code.ToString() + ")";
    }
}
