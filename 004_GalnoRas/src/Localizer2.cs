/*
 * Returns localized strings from a ResourceProvider2 that is created on first use and then shared.
 * It can also fill composite-format placeholders in the looked-up text.
 */
using System.Text;

internal static class Localizer2
{

    private static ResourceProvider2 provider;

    internal static string GetString(string key)
    {
        if (provider is null)
        {
            provider = new ResourceProvider2();
        }
        string b = provider.GetString(key);
        return b;
    }

    internal static string GetFormattedString(string key, object[] args)
    {
        string f = GetString(key);

        // Null or empty lookups are returned without formatting. Otherwise, "{0} files" with args
        // {7} becomes "7 files".
        if (!string.IsNullOrEmpty(f))
        {
            // Replace placeholders with values
            f = string.Format(f, (object[])args);
        }
        return f;
    }
}
