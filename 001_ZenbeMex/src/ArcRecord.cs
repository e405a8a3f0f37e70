/// <summary>
/// A record of kind ArcRule that holds two 32-bit integers, Start and End, and reads and writes
/// them in that order.
/// </summary>
sealed internal class ArcRecord : BaseRecord
{
    internal int Start;

    internal int End;

    internal ArcRecord() : base(RecordKind.ArcRule, 0)
    {
    }

    protected override void ReadFields(System.IO.BinaryReader reader)
    {
        Start = reader.ReadInt32();
        End = reader.ReadInt32();
    }

    protected override void WriteFields(BinaryWriterSink writer)
    {
        writer.bowd(Start);
        writer.bowd(End);
    }
}
