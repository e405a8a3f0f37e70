/// <summary>
/// Assigns sequential names to registered items and writes them out as a name array.
/// </summary>
internal sealed class NameTable
{
    /// <summary>
    /// Starts at 0 and only grows, so each registration gets a distinct index.
    /// </summary>
    private int mNextIndex;
    private readonly IndexedList2<string> mNames = new IndexedList2<string>();

    public NameTable()
    {
    }

    /// <summary>
    /// Stores the item's content under a fresh index and names the item after it; registering the
    /// same item twice stores it twice under two names.
    /// </summary>
    public void Register(NamedObject item)
    {
        int index = mNextIndex++;
        mNames.Add(index, item.GetContent());
        item.SetName(FormatName(index));
    }

    public void WriteTo(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteRaw(StringTable2.Lookup(-2076951035));
        writer.BeginArray();
        // Each entry is written as its name, a space and its content literal, with spaces only
        // between entries, so none trails the last.
        for (int i = 0; i < mNames.GetCount(); i++)
        {
            int index = mNames.GetKeyAt(i);
            string content = mNames.GetValueAt(i);
            writer.WriteEncryptedString(FormatName(index));
            writer.WriteSpace();
            writer.WriteLiteral(content);
            if (i < mNames.GetCount() - 1)
                writer.WriteSpace();
        }
        writer.EndArray();
        writer.EndDictionary();
    }

    private static string FormatName(int index)
    {
        // The index is formatted culture-independently before insertion into the looked-up
        // pattern.
        return string.Format(StringTable2.Lookup(-2076950992), (object)NumberFormatter3.ToInvariantString(index));
    }

    public bool IsEmpty()
    {
        return mNames.GetCount() == 0;
    }
}
