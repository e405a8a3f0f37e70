/// <summary>
/// Holds an index and an optional TokenItem read from a JSON-like reader. ParseRecord fills a fresh
/// record by reading names until the reader returns null or an unrecognized name appears. It stops
/// at the unrecognized name and hands the reader back after calling ResetToValueStart.
/// </summary>
internal sealed class FieldRecord
{
    private int index;

    private TokenItem item;

    public FieldRecord()
    {
    }

    internal static FieldRecord ParseRecord(JsonReader reader)
    {
        FieldRecord record = new FieldRecord();
        // Each name is matched against three string-table entries: the first sets the index, and
        // either of the other two parses a TokenItem.
        for (string name = reader.ReadString(); name != null; name = reader.ReadString())
        {
            if (name == StringTable.GetString(1247172894))
            {
                record.SetIndex(reader.ReadInt());
            }
            else if (name == StringTable.GetString(1247136171) || name == StringTable.GetString(1247178874))
            {
                // ResetToValueStart is called before TokenItem.Parse so that the parse works from
                // the same reader position rules as other values.
                reader.ResetToValueStart();
                record.SetItem(TokenItem.Parse(reader));
            }
            else
            {
                // An unknown name ends this record early; the partly filled record is returned and
                // the caller continues with the reader.
                reader.ResetToValueStart();
                return record;
            }
        }
        return record;
    }

    /// <summary>
    /// A record parsed without a token yields default(HeaderKind) instead of failing.
    /// </summary>
    internal HeaderKind GetValue()
    {
        if (GetItem() == null)
        {
            return default(HeaderKind);
        }
        return GetItem().GetKind();
    }

    internal int GetIndex()
    {
        return index;
    }

    private void SetIndex(int value)
    {
        index = value;
    }

    internal TokenItem GetItem()
    {
        return item;
    }

    private void SetItem(TokenItem value)
    {
        item = value;
    }
}
