/// <summary>
/// Entry-table contract on NodeBase2. Entries are found, fetched, added, removed, updated and
/// created by string name, and the element and attribute factories come in overloads with and
/// without a namespace URI.
/// </summary>
internal interface IEntityMap : NodeBase2
{
    NodeBase2 FindEntry(string name);
    NodeBase2 GetEntry(string name);
    NodeBase2 AddEntry(string name);
    NodeBase2 RemoveEntry(string name);
    NodeBase2 UpdateEntry(string name);
    NodeBase2 CreateEntry(string name, string publicId, string systemId);
    /// <summary>
    /// Takes the same name, public identifier and system identifier as CreateEntry, plus an extra
    /// notation argument.
    /// </summary>
    NodeBase2 CreateLinkedEntry(string name, string publicId, string systemId, string notation);
    NodeBase2 ResolveEntry(string name, string value);
    IElementNode CreateElement(string name);
    IElementNode CreateElement(string name, string namespaceUri);
    NodeBase2 CreateAttribute(string name, string value);
    NodeBase2 CreateAttribute(string name, string namespaceUri, string value);
    IElementNode Status { get; }
}
