/*
 * Holds unsigned 16-bit codes read from a binary record: Read seeks to the data offset and
 * replaces the list, and the getters expose it.
 */
using System.Collections.Generic;

internal sealed class CodeTable2 : BinaryRecord
{
    private List<ushort> colorIndicies = [];

    internal CodeTable2(long startPos, long endPos)
        : base(startPos, endPos)
    {
    }

    public int GetCodeCount() => this.colorIndicies.Count;

    /// <summary>
    /// ToArray returns a new array on each call.
    /// </summary>
    public ushort[] GetCodes() => this.colorIndicies.ToArray();

    internal override void Read(BinaryStreamReader reader)
    {
        reader.Seek(this.DataOffset);
        this.colorIndicies = BinaryRecord.ReadUShortList(reader);
    }
}
