/*
 * Static helpers that return System.Text.Encoding instances: the platform default, or one looked
 * up by name or code page.
 */
using System.Text;

internal static class Encodings
{
    private static bool initialized;

    static Encodings()
    {
        EnsureInitialized();
    }

    public static void EnsureInitialized()
    {
        if (!initialized)
        {
            initialized = true;
        }
    }

    public static Encoding GetDefaultEncoding()
    {
        return Encoding.Default;
    }

    public static Encoding GetEncodingByName(string name)
    {
        // Unknown names or code pages throw from Encoding.GetEncoding.
        return Encoding.GetEncoding(name);
    }

    public static Encoding GetEncodingByCodePage(int codePage)
    {
        return Encoding.GetEncoding(codePage);
    }
}
