/*
 * Holds eight short header values, writes a cue record as a fixed sequence of binary fields, and
 * reads a cue result whose value and item counts come from a schema.
 */
#nullable disable

/// <summary>
/// Each of the eight slots has a getter and a setter overload under one name; none checks its
/// input, and an unset slot reads as zero.
/// </summary>
internal sealed class ShortHeader : ParentState
{
    private short slot1;
    private short slot2;
    private short slot3;
    private short slot4;
    private short slot5;
    private short slot6;
    private short slot7;
    private short slot8;
    public ShortHeader(ParentState parent) : base(parent) { }
    internal short Slot1() => slot1;
    internal void Slot1(short value) => slot1 = value;
    internal short Slot2() => slot2;
    internal void Slot2(short value) => slot2 = value;
    internal short Slot3() => slot3;
    internal void Slot3(short value) => slot3 = value;
    internal short Slot4() => slot4;
    internal void Slot4(short value) => slot4 = value;
    internal short Slot5() => slot5;
    internal void Slot5(short value) => slot5 = value;
    internal short Slot6() => slot6;
    internal void Slot6(short value) => slot6 = value;
    internal short Slot7() => slot7;
    internal void Slot7(short value) => slot7 = value;
    internal short Slot8() => slot8;
    internal void Slot8(short value) => slot8 = value;
}

internal sealed class CueWriter : RecordWriterBase
{
    internal override void Serialize(Record3 record, System.IO.BinaryWriter writer)
    {
        // The cast throws if the record is not a CueRecord.
        CueRecord cue = (CueRecord)record;
        // The order of these writes defines the byte layout, so any reader must consume the fields
        // in this same order.
        writer.Write((uint)cue.RecordType());
        writer.Write((uint)cue.Flags());
        new HeaderWriter3().WriteFields(cue.Header(), writer);
        new DirectoryWriter().Serialize(cue.FirstDirectory(), writer);
        new DirectoryWriter().Serialize(cue.SecondDirectory(), writer);
        writer.Write(cue.PrimaryValue());
        writer.Write(cue.SecondaryValue());
        new BrushDataWriter2(cue.RecordType()).Write(cue.BrushData(), writer);
    }
}

internal sealed class CueReader : BlobReaderBase
{
    private readonly CueSchema schema;
    internal CueReader(CueSchema schema) => this.schema = schema;
    internal override Record3 Deserialize(System.IO.BinaryReader reader)
    {
        CueResult result = new CueResult();
        // With a count of zero nothing is read and SetValues is never called, so the result's
        // values stay unset rather than empty.
        if (schema.ValueCount() > 0)
        {
            result.SetValues(ScalarWriter.ReadValues(schema.ValueCount(), reader));
        }
        if (schema.ItemCount() > 0)
        {
            // Items are read one after another from the same stream, directly after any values.
            CueItem[] items = new CueItem[schema.ItemCount()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = (CueItem)new ItemReader().Deserialize(reader);
            }
            result.SetItems(items);
        }
        return result;
    }
}
