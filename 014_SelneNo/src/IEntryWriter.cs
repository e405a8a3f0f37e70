internal interface IEntryWriter
{
    /// <summary>
    /// Writes one named value as an entry, given its context, a parent node and the node itself.
    /// </summary>
    void WriteEntry(EntryContext context, string name, object value, BaseNode parent, BaseNode node);
}
