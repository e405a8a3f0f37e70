/*
 * Reads entries one at a time from a TextReader. Each entry is a header line naming a type, then
 * key: value lines and body lines, up to a closing line built from that type. The pairs and the
 * joined body, decoded by Decoder.mlr, form the Entry.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Aspose.Cells.GridDesktop;

internal class EntryReader
{
    private readonly TextReader reader;

    public EntryReader(TextReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringTable.buhs(-1669953445));
        }
        this.reader = reader;
    }

    public TextReader GetReader()
    {
        return reader;
    }

    /// <summary>
    /// Returns null at end of input or on a header that does not fit. The first 11 characters are
    /// dropped, and the type is the text before the first '-'. That text must not be empty, and
    /// exactly 5 characters must follow from the dash.
    /// </summary>
    public Entry ReadEntry()
    {
        string text = reader.ReadLine();
        if (text != null && Constants2.bzco(text, StringTable.buhs(-1669953436)))
        {
            text = text.Substring(11);
            int num = text.IndexOf('-');
            if (num > 0 && Constants2.bzcp(text, StringTable.buhs(-1670055146)) && text.Length - num == 5)
            {
                string text2 = text.Substring(0, num);
                return ReadBody(text2);
            }
        }
        return null;
    }

    /// <summary>
    /// A line without ':' is trimmed and added to the body. A key that starts with the checked
    /// prefix loses its first two characters. Reaching end of input early, or a body whose length
    /// is not a multiple of 4, throws IOException.
    /// </summary>
    private Entry ReadBody(string type)
    {
        string text = StringTable.buhs(-1669953418) + type;
        IList list = Constants2.bzco();
        StringBuilder stringBuilder = new StringBuilder();
        string text2;
        while (true)
        {
            string obj = reader.ReadLine();
            text2 = obj;
            if (obj == null || Constants2.bzcn(text2, text) != -1)
            {
                break;
            }
            int num = text2.IndexOf(':');
            if (num == -1)
            {
                stringBuilder.Append(text2.Trim());
                continue;
            }
            string text3 = text2.Substring(0, num).Trim();
            if (Constants2.bzco(text3, StringTable.buhs(-1669953146)))
            {
                text3 = text3.Substring(2);
            }
            string value = text2.Substring(num + 1).Trim();
            list.Add(new czo(text3, value));
        }
        if (text2 == null)
        {
            throw new IOException(text + StringTable.buhs(-1669953135));
        }
        if (stringBuilder.Length % 4 != 0)
        {
            throw new IOException(StringTable.buhs(-1669953120));
        }
        return new Entry(type, list, Decoder.mlr(stringBuilder.ToString()));
    }
}
