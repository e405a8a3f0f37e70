/*
 * Reads PEM-style blocks from a text reader. ReadBlock finds a BEGIN line and takes the type name
 * from it. ReadObject then gathers lines up to the matching END marker, splitting colon-separated
 * headers from base64 text, and returns the type, the headers and the decoded bytes together.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal class PemReader
{
    private readonly System.IO.TextReader reader;

    public PemReader(System.IO.TextReader reader)
    {
        if (reader == null)
            throw new ArgumentNullException("reader");
        this.reader = reader;
    }

    public System.IO.TextReader GetReader()
    {
        return this.reader;
    }

    public SerializableListEntry ReadBlock()
    {
        // Only the next line is checked, so a blank or other line before BEGIN yields null and is
        // consumed.
        string text = this.reader.ReadLine();
        if (text != null)
        {
            if (text.StartsWith("-----BEGIN "))
            {
                text = text.Substring(11);
                int num = text.IndexOf('-');
                // The type name must be non-empty before the first dash: "-----BEGIN
                // CERTIFICATE-----" gives "CERTIFICATE".
                if (num > 0)
                {
                    string str = text.Substring(0, num);
                    return this.ReadObject(str);
                }
            }
        }
        return null;
    }

    private SerializableListEntry ReadObject(string type)
    {
        string str1 = "-----END " + type;
        IList primaryList = EnvironmentHelpers.NewList();
        StringBuilder stringBuilder = new StringBuilder();
        string str2;
        // The END marker may appear anywhere in a line, not only at its start.
        while (((str2 = this.reader.ReadLine()) != null) && (str2.IndexOf(str1) == -1))
        {
            // Any line containing a colon counts as a header, with an X- prefix stripped from its
            // name.
            int index = str2.IndexOf(':');
            if (index == -1)
            {
                stringBuilder.Append(str2.Trim());
            }
            else
            {
                string str3 = str2.Substring(0, index).Trim();
                if (str3.StartsWith("X-"))
                    str3 = str3.Substring(2);
                string str4 = str2.Substring(index + 1).Trim();
                primaryList.Add(new StringPair2(str3, str4));
            }
        }
        // Running out of lines before the END marker throws instead of returning a partial block.
        if (str2 == null)
            throw new IOException(str1 + " not found");
        // For example, base64 text of 250 characters fails this check, since 250 is not divisible
        // by 4.
        if (stringBuilder.Length % 4 != 0)
            throw new IOException("base64 data appears to be truncated");
        return new SerializableListEntry(type, primaryList, Base64Codec2.DecodeText(stringBuilder.ToString()));
    }
}
