/// <summary>
/// Tree node holding naming strings, an optional sheet, an index starting at -1 and a list of child
/// nodes.
/// </summary>
internal sealed class NodeEntry {
    public string Name;
    public string Alias;
    public string Prefix;
    public string Path;
    public Worksheet3 Sheet;
    public int Index = -1;
    public System.Collections.Generic.List<NodeEntry> Children = new System.Collections.Generic.List<NodeEntry>();
    public NodeEntry() { }
}
