/// <summary>
/// Parses a tokenized block with one start token, three possible end tokens and a single
/// string-parser child, and gathers each parsed string into a collector. Reset must run first,
/// since it creates the collector that Visit adds to.
/// </summary>
internal sealed class ModelCollector : BaseNode {
    private ValueHolder collector;
    public ModelCollector(PixelBufferOptions options, BaseNode parent) : base(options, parent) {
        StartTokens = new byte[][]{System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582131))};
        EndTokens = new byte[][]{System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581971)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581962)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582012))};
        SetChildren(new FilterNode[]{new StringTokenParser(options, this)});
    }
    public ValueHolder GetCollector() {
        return collector;
    }
    public void SetCollector(ValueHolder value) {
        collector = value;
    }
    public override void Reset() {
        collector = new ValueHolder();
        base.Reset();
    }
    protected override void ReadAt(int index) {
        base.ReadAt(index);
    }
    /// <summary>
    /// Each visit from the string parser adds an entry with the parsed text and flag None before
    /// the base visit runs; other items only reach the base.
    /// </summary>
    public override void Visit(object item) {
        StringTokenParser parser = item as StringTokenParser;
        if (parser != null) {
            EntryItem2 entry = new EntryItem2();
            entry.SetValue(parser.GetParsedText());
            entry.SetFlag(ElementFlag.None);
            GetCollector().GetValue().Add(entry);
        }
        base.Visit(item);
    }
}
