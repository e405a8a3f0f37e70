/*
 * Write passes civ to ls.d and then replaces the list with the one that BlockBase.d returns;
 * GetValues hands out a copy as an array.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class UShortBlock : BlockBase
{
    private List<ushort> values = new List<ushort>();
    internal UShortBlock(long position, long length) : base(position, length) { }
    public int Count() => this.values.Count;
    public ushort[] GetValues() => this.values.ToArray();
    internal override void Write(RecordWriter6 ls)
    {
        ls.d(this.civ);
        this.values = BlockBase.d(ls);
    }
}
