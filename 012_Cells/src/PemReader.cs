/*
 * Reads one framed text block from a TextReader. ReadPemBlock checks that the first line is a
 * begin marker and takes the type name from it. ReadPemBody then collects colon-separated header
 * lines and the body text up to the matching end marker, and decodes the body with bhh.zlj into an
 * ahh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;

internal class PemReader
{
    private readonly TextReader reader;

    public PemReader(TextReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188455898));
        }
        this.reader = reader;
    }

    public TextReader GetReader()
    {
        return this.reader;
    }

    public ahh ReadPemBlock()
    {
        // Only the very first line is checked, so leading blank or unrelated lines make the method
        // return null.
        string line = this.reader.ReadLine();
        if (line != null && StreamUtil.CreateList(line, StringPool.Lookup(-188455893)))
        {
            // After the 11-character prefix, the type is the text before the first dash, and
            // exactly five characters must remain from that dash to the end of the line.
            line = line.Substring(11);
            int dash = line.IndexOf('-');
            if (dash > 0 && StreamUtil.ayle(line, StringPool.Lookup(-188312943)) && ((line.Length - dash) == 5))
            {
                string type = line.Substring(0, dash);
                return this.ReadPemBody(type);
            }
        }
        return null;
    }

    private ahh ReadPemBody(string type)
    {
        string endMarker = StringPool.Lookup(-188455931) + type;
        IList headers = StreamUtil.CreateArrayList();
        StringBuilder builder = new StringBuilder();
        string line;
        // Any line that contains the end marker stops the loop. Each line with a colon becomes a
        // header, and every other line is trimmed and appended to the body.
        for (line = this.reader.ReadLine(); (line != null) && (StreamUtil.aylc(line, endMarker) == -1); line = this.reader.ReadLine())
        {
            int colon = line.IndexOf(':');
            if (colon == -1)
            {
                builder.Append(line.Trim());
            }
            else
            {
                string name = line.Substring(0, colon).Trim();
                if (StreamUtil.CreateList(name, StringPool.Lookup(-188455915)))
                {
                    name = name.Substring(2);
                }
                string value = line.Substring(colon + 1).Trim();
                headers.Add(new irk(name, value));
            }
        }
        if (line == null)
        {
            throw new global::System.IO.IOException(endMarker + StringPool.Lookup(-188455908));
        }
        // The joined body must have a length divisible by four.
        if ((builder.Length % 4) != 0)
        {
            throw new global::System.IO.IOException(StringPool.Lookup(-188455697));
        }
        return new ahh(type, headers, bhh.zlj(builder.ToString()));
    }
}
