/*
 * Holds a raw string and decodes it when displayed: text starting with chars 254 then 255 is read
 * as big-endian UTF-16, with each following char taken as one byte.
 */
using System.Linq;
using System.Text;

internal class BomString : BitmapSourceBase
{
    private readonly string text;

    internal BomString(string d)
    {
        text = d;
    }

    internal string GetText()
    {
        return text;
    }

    public override string ToString()
    {
        return Decode();
    }

    internal string Decode()
    {
        string d = GetText();
        // Needs more than two chars, so a string holding only the two marker chars is returned
        // unchanged; a null string fails the length test and is returned as null.
        if (d?.Length > 2 && d[0] == 254 && d[1] == 255)
        {
            byte[] e = d.Skip(2).Select(x => (byte)x).ToArray();
            d = Encoding.BigEndianUnicode.GetString(e);
        }
        return d;
    }
}
