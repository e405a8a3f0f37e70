/*
 * A plain data record with public index, count and parent fields; only the flags byte goes through
 * accessors, and they add no checks.
 */
using System.Runtime.CompilerServices;
internal sealed class ItemEntry {
    public int index;
    public int count;
    public CoefficientKind parent;
    private byte flags;
    public ItemEntry() {
    }
    public byte GetFlags() {
        return flags;
    }
    public void SetFlags(byte value) {
        flags = value;
    }
}
