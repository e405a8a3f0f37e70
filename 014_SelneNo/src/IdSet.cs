/*
 * Keeps a set of integer ids as a dictionary whose keys map to themselves, and stores a frozen
 * flag that is only set, cleared and reported. AddId throws on a duplicate id, as Dictionary.Add
 * does.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
internal sealed class IdSet : System.Collections.Generic.Dictionary<int, int> {

    private bool frozen;

    public IdSet() {
    }

    public void AddId(int id) {
        Add(id, id);
    }

    public bool ContainsId(int id) {
        return ContainsKey(id);
    }

    public new int Count() {
        return Keys.Count;
    }

    public bool IsFrozen() {
        return frozen;
    }

    internal void Unfreeze() {
        frozen = false;
    }

    internal void Freeze() {
        frozen = true;
    }
}
