/// <summary>
/// Holds a raw byte payload with a tag naming its kind. The byte-array constructor takes the tag
/// from the first four bytes read as ASCII and replaces three specific four-character codes with
/// pooled tag strings. Length reports the payload size.
/// </summary>
internal class BinaryRecord
{
    internal string Tag;
    internal byte[] Data;
    internal string Label = string.Empty;

    internal BinaryRecord(byte[] a)
    {
        Data = a;
        // Arrays shorter than four bytes cannot supply a tag, so a pooled fallback tag is used
        // instead.
        if (a.Length < 4)
        {
            Tag = StringPool.Lookup(-187948487);
            return;
        }

        Tag = System.Text.Encoding.ASCII.GetString(a, 0, 4);
        string b = Tag;
        if (b == StringPool.Lookup(-187948523))
        {
            Tag = StringPool.Lookup(-187948300);
            return;
        }

        if (b == StringPool.Lookup(-187948514))
        {
            Tag = StringPool.Lookup(-187948346);
            return;
        }

        if (b == StringPool.Lookup(-187948317))
        {
            Tag = StringPool.Lookup(-187948333);
        }
    }

    /// <summary>
    /// Shares the same Data array rather than copying its bytes, and leaves Label empty.
    /// </summary>
    internal BinaryRecord(BinaryRecord a)
    {
        Tag = a.Tag;
        Data = a.Data;
    }

    internal BinaryRecord(string a, byte[] b)
    {
        Tag = a;
        Data = b;
    }

    internal virtual int Length()
    {
        return Data.Length;
    }
}
