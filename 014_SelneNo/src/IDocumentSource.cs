/// <summary>
/// Opens, inspects, saves and closes a document, exposing its entries, root entries, header, size,
/// name, read-only state and dirty state.
/// </summary>
internal interface IDocumentSource
{
    bool IsReadOnly();
    bool IsOpen();
    IEntryCollection2 GetEntries();
    DocumentHeader GetHeader();
    IEntryCollection2 GetRootEntries();
    ulong GetSize();
    string GetName();
    bool IsDirty();
    void Open(string path, bool readOnly, bool create);
    void Save();
    void Close();
}
