using System.Text;

/// <summary>
/// Provides encoding objects by name or code page.
/// </summary>
internal static class EncodingHelper
{
    /// <summary>
    /// Gets the default.
    /// </summary>
    public static Encoding GetDefaultEncoding()
    {
        return Encoding.Default;
    }

    /// <summary>
    /// Gets the encoding from name.
    /// </summary>
    /// <param name="encoding">The encoding.</param>
    /// <returns></returns>
    public static Encoding GetEncodingByName(string encoding)
    {
        // Unknown or invalid names give the system default encoding instead of throwing.
        try
        {
            return Encoding.GetEncoding(encoding);
        }
        catch
        {
            return Encoding.Default;
        }
    }

    /// <summary>
    /// Gets the encoding from code page.
    /// </summary>
    /// <param name="codePage">The code page.</param>
    /// <returns></returns>
    public static Encoding GetEncodingByCodePage(int codePage)
    {
        // Unlike the lookup by name this does not fall back, so an unknown code page throws.
        return Encoding.GetEncoding(codePage);
    }
}
