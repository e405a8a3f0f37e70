/*
 * Registers the code-page encoding provider once, through the static constructor, and wraps
 * Encoding lookups. Lookup by name falls back to Encoding.Default; lookup by code page does not.
 */
using System.Text;

internal static class EncodingHelper
{
    private static bool registered;

    static EncodingHelper()
    {
        RegisterCodePages();
    }

    public static void RegisterCodePages()
    {
        // The flag makes repeated calls no-ops after the static constructor's first registration.
        if (!registered)
        {
            Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            registered = true;
        }
    }

    /// <summary>
    /// Gets Encoding for platform.
    /// </summary>
    public static Encoding GetDefaultEncoding()
    {
        return Encoding.Default;
    }

    public static Encoding GetEncodingByName(string name)
    {
        try
        {
            return Encoding.GetEncoding(name);
        }
        catch
        {
            return Encoding.Default;
        }
    }

    /// <summary>
    /// An unknown or unsupported code page throws here, unlike the by-name lookup.
    /// </summary>
    public static Encoding GetEncodingByCodePage(int codePage)
    {
        return Encoding.GetEncoding(codePage);
    }
}
