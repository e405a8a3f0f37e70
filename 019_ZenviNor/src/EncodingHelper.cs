/*
 * Thin wrappers over Encoding.GetEncoding by name or by code page; a failed lookup surfaces as
 * that method's own exception.
 */
using System.Text;

internal static class EncodingHelper
{
    public static Encoding GetEncoding(string name)
    {
        return Encoding.GetEncoding(name);
    }

    public static Encoding GetEncoding(int codePage)
    {
        return Encoding.GetEncoding(codePage);
    }
}
