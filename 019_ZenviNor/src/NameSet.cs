/*
 * A set of unique strings kept as Hashtable keys and enumerated in the table's unspecified order.
 * It carries a frozen flag that is set and read apart from the contents.
 */
using System.Collections;

internal sealed class NameSet : IEnumerable {
    private bool frozen;
    private Hashtable names;

    public NameSet() {
        this.names = new Hashtable();
    }

    public void Add(string a) {
        // Hashtable.Add throws on a duplicate or null name, so adding the same name twice is an
        // error rather than a no-op.
        this.names.Add((object)a, (object)a);
    }

    public void Remove(string a) {
        this.names.Remove((object)a);
    }

    public bool Contains(string a) {
        return this.names.ContainsKey((object)a);
    }

    public int Count() {
        return this.names.Keys.Count;
    }

    public void Clear() {
        this.names.Clear();
    }

    public bool IsFrozen() {
        return this.frozen;
    }

    internal void Unfreeze() {
        this.frozen = false;
    }

    internal void Freeze() {
        this.frozen = true;
    }

    public IEnumerator GetEnumerator() {
        return this.names.Keys.GetEnumerator();
    }
}
