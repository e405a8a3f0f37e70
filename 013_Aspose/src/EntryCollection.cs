/// <summary>
/// Holds TransactionRecord items in insertion order and renders them as one string with ToXml,
/// which writes two fixed leading pieces of text, then one block per record with its fields wrapped
/// in StringTable text, then a fixed closing piece.
/// </summary>
internal sealed class EntryCollection : System.Collections.ObjectModel.Collection<TransactionRecord> {
    public EntryCollection() {
    }
    public string ToXml() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.Get(2013500678));
        builder.Append(StringTable.Get(2013500907));
        foreach (TransactionRecord record in this) {
            builder.Append(StringTable.Get(2013500502));
            // Label, Description and Code are each added only when not null, so a null field
            // leaves out its wrapper text as well.
            if (record.Label() != null) {
                builder.Append(StringTable.Get(2013500495) + record.Label() + StringTable.Get(2013500453));
            }
            // XmlConvert.ToString gives culture-independent XML text, so a true flag becomes the
            // text true.
            builder.Append(StringTable.Get(2013500440) + System.Xml.XmlConvert.ToString(record.IsEnabled()) + StringTable.Get(2013500666));
            if (record.Description() != null) {
                builder.Append(StringTable.Get(2013500637) + record.Description() + StringTable.Get(2013500622));
            }
            builder.Append(StringTable.Get(2013500592) + System.Xml.XmlConvert.ToString(record.End()) + StringTable.Get(2013500586));
            builder.Append(StringTable.Get(2013500549) + System.Xml.XmlConvert.ToString(record.Total()) + StringTable.Get(2013500274));
            builder.Append(StringTable.Get(2013500256) + System.Xml.XmlConvert.ToString(record.Start()) + StringTable.Get(2013500251));
            if (record.Code() != null) {
                builder.Append(StringTable.Get(2013500211) + record.Code() + StringTable.Get(2013500192));
            }
            builder.Append(StringTable.Get(2013500190));
            builder.Append(StringTable.Get(2013500407));
        }
        // On an empty collection the result holds only the three fixed pieces.
        builder.Append(StringTable.Get(2013500397));
        return builder.ToString();
    }
}
