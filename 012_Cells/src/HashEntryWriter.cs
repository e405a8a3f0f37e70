/// <summary>
/// Stores bkbz under key bkca in renderer.bkiy; Hashtable.Add throws on a repeated key.
/// </summary>
internal sealed class HashEntryWriter : HashWriterBase
{
    internal override void AddEntry(Session session, ItemRenderer renderer)
    {
        System.Collections.Hashtable table = renderer.bkiy;
        table.Add(bkca, bkbz);
    }
}
