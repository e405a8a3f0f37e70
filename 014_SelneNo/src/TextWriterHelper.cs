/*
 * Writes a list of tagged items to a text writer, preceded, when the registry holds streams, by a
 * prefix and a quoted, comma-separated list of those streams' Base64 output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class TextWriterHelper {
    public static void WriteEntries(StreamWriter sw, StreamRegistry registry, TaggedItemList items)
    {
        if (registry == null)
            throw new ArgumentNullException(StringTable.GetString(1522697011));
        if (items == null)
            throw new ArgumentNullException(StringTable.GetString(1522696996));
        // The two branches end with different closing strings, and only the stream branch writes
        // the prefix.
        if (registry.GetStreams().Count > 0)
        {
            WriteStreamList(sw, registry.GetStreams());
            sw.Write(GetPrefix());
            sw.Write(items);
            sw.Write(StringTable.GetString(1522697001));
        }
        else
        {
            sw.Write(items);
            sw.Write(StringTable.GetString(1522697198));
        }
    }

    private static void WriteStreamList(StreamWriter sw, ICollection<Base64StreamWriter2> input)
    {
        sw.Write(StringTable.GetString(1522697144));
        int index = 0;
        foreach (Base64StreamWriter2 item in input)
        {
            // hasMore is false only for the last item, so three streams come out as 'A','B','C'
            // with no trailing comma.
            bool hasMore = index < input.Count - 1;
            sw.Write('\'');
            item.WriteBase64Stream(sw);
            sw.Write('\'');
            if (hasMore)
                sw.Write(',');
            index++;
        }
        sw.Write(StringTable.GetString(1522697109));
    }

    private static String GetPrefix()=> new StringBuilder(StringTable.GetString(1522697116)).ToString();
}
