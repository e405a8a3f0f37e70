/*
 * Reads a tagged binary record that holds a list of unsigned 16-bit values. It then exposes the
 * element count, indexed access, an array copy and a separate flags word.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class UshortListRecord : TaggedRecord
{
    private List<ushort> values;
    private ushort declaredCount;
    private uint flags;

    internal UshortListRecord(long offset, string name)
            : base(offset, name)
    {
        values = new List<ushort>();
    }


    /// <summary>
    /// The unchecked cast wraps large counts; for example, 65536 elements would report 0.
    /// </summary>
    public ushort GetCount()
        => (ushort)values.Count;
    [System.Runtime.CompilerServices.IndexerName("cyop")]

    public ushort this[int index] => values[index];


    public ushort[] ToUshortArray() => values.ToArray();


    internal uint GetFlags() => flags;



    internal void SetFlags(uint value) => flags = value;



    /// <summary>
    /// Read moves to the record's stored position and reads a 16-bit count into declaredCount. It
    /// then replaces values with the list that ReadUShortList returns, so GetCount reports that
    /// list's length, not declaredCount.
    /// </summary>
    internal override void Read(BinaryStreamReader reader)
    {
        reader.Seek(cjbp);
        declaredCount = reader.ReadUInt16();
        values = BinaryRecord.ReadUShortList(reader);
    }

}
