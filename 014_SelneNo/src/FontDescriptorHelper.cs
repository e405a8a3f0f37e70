/*
 * Builds a font descriptor string and keeps a process-wide suppress flag. The descriptor is a
 * string-table default unless DefaultNames.cquk is non-empty and starts with a given prefix and
 * cqul is non-empty. In that case it is cquk, a separator and cqul joined. The flag is one static
 * field that the setters and IsSuppressed share.
 */
using System;

internal sealed class FontDescriptorHelper
{
    private static bool suppressFlag;
    public FontDescriptorHelper()
    {
    }
    internal static void ResetSuppressFlag()
    {
        FontDescriptorHelper.suppressFlag = false;
    }
    public static string GetFontDescriptor()
    {
        string text = StringTable.GetString(1523554980);
        if (!string.IsNullOrEmpty(DefaultNames.cquk) && DefaultNames.cquk.StartsWith(StringTable.GetString(1523012058), StringComparison.InvariantCulture) && !string.IsNullOrEmpty(DefaultNames.cqul))
        {
            text = DefaultNames.cquk + StringTable.GetString(1522931482) + DefaultNames.cqul;
        }
        return text;
    }
    internal static void SetSuppressFlag(bool a)
    {
        FontDescriptorHelper.suppressFlag = a;
    }
    internal static bool IsSuppressed()
    {
        return FontDescriptorHelper.suppressFlag;
    }
}
