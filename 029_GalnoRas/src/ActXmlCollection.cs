/*
 * Turns the list of MetricsRecord objects into one markup string by joining looked-up string
 * fragments around each record's values. No XmlWriter is used, so the output's shape comes only
 * from those fragments and the order they are appended in.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

/// <summary>
/// Represents collection of MetricsRecord objects
/// </summary>
internal sealed class ActXmlCollection : List<MetricsRecord>
{
    public string ToXmlString()
    {
        StringBuilder xml = new StringBuilder(StringTable.Lookup(678446492));

        xml.Append(StringTable.Lookup(678446543));

        // Each record is wrapped in its own opening and closing fragments. An empty list yields
        // only the two leading fragments and the closing one.
        foreach (MetricsRecord record in this)
        {
            xml.Append(StringTable.Lookup(678446412));

            // Label, Unit and Source are written only when non-null, and they are inserted as
            // given. Enabled, Total, Average and Count are always written through XmlConvert,
            // which formats them the same way regardless of the current culture.
            if (record.Label != null)
            {
                xml.Append(StringTable.Lookup(678446251) + record.Label + StringTable.Lookup(678446257));
            }

            xml.Append(StringTable.Lookup(678446238) + XmlConvert.ToString(record.Enabled) + StringTable.Lookup(678446328));

            if (record.Unit != null)
            {
                xml.Append(StringTable.Lookup(678446297) + record.Unit + StringTable.Lookup(678446292));
            }

            xml.Append(StringTable.Lookup(678446118) + XmlConvert.ToString(record.Total) + StringTable.Lookup(678446088));

            xml.Append(StringTable.Lookup(678446097) + XmlConvert.ToString(record.Average) + StringTable.Lookup(678446176));

            xml.Append(StringTable.Lookup(678446198) + XmlConvert.ToString(record.Count) + StringTable.Lookup(678446175));

            if (record.Source != null)
            {
                xml.Append(StringTable.Lookup(678452135) + record.Source + StringTable.Lookup(678452150));
            }

            xml.Append(StringTable.Lookup(678452100));

            xml.Append(StringTable.Lookup(678452195));
        }

        xml.Append(StringTable.Lookup(678452169));

        return xml.ToString();
    }
}
