/*
 * Ordered list of name and node entries. AddEntry passes a StringItem built from the name with
 * false, then the node, to a new bgv through qht, appends the entry and makes this collection the
 * node's parent. Names are not checked for duplicates, enumeration follows insertion order, and
 * BuildResult always reports ValueKind2.Object.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class NamedItemCollection2 : NodeBase, IEnumerable<bgv>, IEnumerable {
    private readonly List<bgv> entries = new List<bgv>();
    public NamedItemCollection2() {
    }
    public void AddEntry(string name, NodeBase node) {
        bgv entry = new bgv();
        entry.qht(new StringItem(name, false));
        entry.qht(node);
        entries.Add(entry);
        node.SetParent(this);
    }
    public override ValueKind2 BuildResult() {
        return ValueKind2.Object;
    }
    public IEnumerator<bgv> GetEnumerator() {
        return entries.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}
