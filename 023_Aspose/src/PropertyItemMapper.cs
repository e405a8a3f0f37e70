/// <summary>
/// Copies System.Drawing PropertyItem data to and from PropertyRecord, returning null for null
/// input and giving each result its own copy of the value bytes.
/// </summary>
internal static class PropertyItemMapper
{
    public static PropertyRecord ToRecord(System.Drawing.Imaging.PropertyItem item)
    {
        if (item == null)
        {
            return null;
        }
        PropertyRecord record = new PropertyRecord();
        record.d(item.Id);
        record.d(item.Type);
        // Len is carried across as given and never recomputed from the byte array's length.
        record.v(item.Len);
        if (item.Value != null)
        {
            record.d((byte[])item.Value.Clone());
        }
        return record;
    }

    public static System.Drawing.Imaging.PropertyItem ToPropertyItem(PropertyRecord record)
    {
        if (record == null)
        {
            return null;
        }
        System.Drawing.Imaging.PropertyItem item = new System.Drawing.Imaging.PropertyItem();
        item.Id = record.d();
        item.Type = record.mla();
        item.Len = record.v();
        // A null value array is left unset instead of being copied.
        if (record.mlb() != null)
        {
            item.Value = (byte[])record.mlb().Clone();
        }
        return item;
    }
}
