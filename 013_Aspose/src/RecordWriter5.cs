/*
 * Writes a PenDataRecord as d and isf cast to uint, then isg, then ish serialized by an XU7 built
 * from d.
 */
using System.IO;
internal sealed class RecordWriter5 : ComponentSerializer
{
    public RecordWriter5()
    {
    }
    internal override void fUYiFd(RecordBase record, BinaryWriter writer)
    {
        PenDataRecord penRecord = (PenDataRecord)record;
        writer.Write((uint)penRecord.d());
        writer.Write((uint)penRecord.isf());
        writer.Write(penRecord.isg());
        new XU7(penRecord.d()).fUYiFd(penRecord.ish(), writer);
    }
}
