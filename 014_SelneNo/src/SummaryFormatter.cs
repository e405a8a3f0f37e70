/*
 * Builds a text summary of a font descriptor from format strings in the string table. The primary
 * name and the format come first. Then, for each segment, the summary adds its name, its extension
 * and one of two strings chosen by whether its source is a FileImageSource. A descriptor with a
 * null or empty segment array gets a fixed string instead.
 */
using System.Text;

sealed class SummaryFormatter
{
    public static string BuildSummary(FontDescriptor2 descriptor)
    {
        StringBuilder info = new StringBuilder();
        info.AppendFormat(StringTable.GetString(1523051054), descriptor.GetPrimaryNameText());
        info.AppendFormat(StringTable.GetString(1523051013), descriptor.GetFormat());
        if (descriptor.GetSegments() != null && descriptor.GetSegments().Length > 0)
        {
            info.AppendFormat(StringTable.GetString(1523051248));
            foreach (FontSource entry in descriptor.GetSegments())
            {
                info.AppendFormat(StringTable.GetString(1523051223), entry.GetName());
                info.AppendFormat(StringTable.GetString(1523051202), entry.GetExtension());
                info.AppendFormat(StringTable.GetString(1523051172), (entry.GetSource() is FileImageSource) ? StringTable.GetString(1523049845) : StringTable.GetString(1523051162));
            }
        }
        else
        {
            info.AppendFormat(StringTable.GetString(1523049854));
        }
        return info.ToString();
    }
}
