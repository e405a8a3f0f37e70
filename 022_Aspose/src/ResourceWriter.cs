/*
 * Node writer that fills its two byte-array tables with ASCII bytes of decoded strings, one entry
 * and three entries. It installs a single edl filter. Each edl item written adds an entry to its
 * ValueHolder state before the item goes on to normal base writing.
 */
using System.Text;
using Aspose.PSD;

internal sealed class ResourceWriter : BaseNode {
    private ValueHolder state;
    public ResourceWriter(PixelBufferOptions options, BaseNode parent) : base(options, parent) {
        szw = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582193)) };
        szv = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581728)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581781)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581769)) };
        this.tah(new FilterNode[] { new edl(options, this) });
    }
    public ValueHolder State() {
        return state;
    }
    public void State(ValueHolder value) {
        state = value;
    }
    /// <summary>
    /// Reset puts a fresh ValueHolder in place before the base reset runs, so entries from an
    /// earlier pass are dropped.
    /// </summary>
    public override void Reset() {
        this.state = new ValueHolder();
        base.Reset();
    }
    protected override void Reset(int level) {
        base.Reset(level);
    }
    public override void WriteItem(object item) {
        edl node;
        // An edl item adds an entry holding its acmg value and ElementFlag.None. Every item, edl
        // or not, then reaches the base WriteItem.
        if ((node = item as edl) != null) {
            EntryItem2 entry = new EntryItem2();
            entry.aezd(node.acmg());
            entry.aezd(ElementFlag.None);
            State().GetValue().Add(entry);
        }
        base.WriteItem(item);
    }
}
