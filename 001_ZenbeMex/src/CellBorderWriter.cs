/*
 * Writes the document's cell styles as one formatter group, with a nested group per style. Each
 * nested group holds the parent reference, the identifier, four numeric attributes and the borders
 * that are visible. WriteBorder emits a border's keyword and then hands the border body to
 * BorderWriter, so each keyword comes before its data.
 */
using ZenbeMex;

internal static class CellBorderWriter
{
    internal static void WriteTableProperties(RtfFontTableWriter writer)
    {
        StyleTable styles = writer.GetDocument().GetCellStyles();

        // An empty table returns before StartGroup, so no empty outer group is written.
        if (styles.GetCount() == 0)
        {
            return;
        }

        RtfFormatter formatter = writer.GetFormatter();

        formatter.StartGroup();
        formatter.WriteGroupLine(StringTable.GetString(1247401632));
        for (int index = 0; index < styles.GetCount(); index++)
        {
            StyleEntry entry = styles.GetAt(index);
            formatter.WriteGroupLine(StringTable.GetString(1247299901));
            {
                // Adding one to the parent's table index makes the reference one-based, so a
                // parent at index 0 is written as 1.
                formatter.WriteKeyword(StringTable.GetString(1247294893), styles.IndexOf(entry.GetParent()) + 1);
                formatter.WriteKeyword(StringTable.GetString(1247294917), entry.GetIdentifier());
                formatter.WriteKeyword(StringTable.GetString(1247236339), (int)entry.GetProperties().GetAttribute(1592));
                formatter.WriteKeyword(StringTable.GetString(1247236237), (int)entry.GetProperties().GetAttribute(1593));
                formatter.WriteKeyword(StringTable.GetString(1247292031), (int)entry.GetProperties().GetAttribute(1594));
                formatter.WriteKeyword(StringTable.GetString(1247292003), (int)entry.GetProperties().GetAttribute(1595));
                WriteBorder(writer, StringTable.GetString(1247294664), entry.GetProperties().GetLeftBorder());
                WriteBorder(writer, StringTable.GetString(1247294724), entry.GetProperties().GetTopBorder());
                WriteBorder(writer, StringTable.GetString(1247294625), entry.GetProperties().GetRightBorder());
                WriteBorder(writer, StringTable.GetString(1247294685), entry.GetProperties().GetBottomBorder());
            }

            // Each style's group is closed before the next style starts, so style groups sit side
            // by side inside the outer group.
            formatter.EndGroup();
            formatter.WriteGroupLine();
        }

        formatter.EndGroup();
        formatter.WriteGroupLine();
    }

    private static void WriteBorder(RtfFontTableWriter writer, string keyword, Border border)
    {
        // An invisible border is skipped entirely, keyword included.
        if (!border.IsVisible)
        {
            return;
        }

        writer.GetFormatter().WriteKeyword(keyword);
        BorderWriter.WriteBorder(writer, border);
    }
}
