/*
 * Reads and writes one 32-bit sequence number for an entity through a SequenceHolder wrapper.
 */
using System.IO;

internal sealed class IntegerFieldSerializer : HeaderCodec
{
    //----------------------methods-------------------------

    public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
    {
        // The entity is replaced through ref by a SequenceHolder built from it. Read always
        // reports success.
        var copy = new SequenceHolder(entity);
        copy.SetSequence(reader.ReadInt32());
        entity = copy;
        return true;
    }

    public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
    {
        // Expects the SequenceHolder that Read produced.
        var record = entity as SequenceHolder;
        writer.Write(record.GetSequence());
    }
}
