/*
 * Read wraps the incoming value in a ReferenceSlot, sets its reference from a header read off the
 * stream and hands the slot back; Write emits that slot's reference as a header.
 */
using System.IO;

/// <summary>
/// Serializer for reference slots.
/// </summary>
internal sealed class EqkSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        ReferenceSlot slot = new ReferenceSlot(value);
        slot.SetReference(HeaderIO.ReadHeader(reader));
        value = slot;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        ReferenceSlot slot = value as ReferenceSlot;
        HeaderIO.WriteHeader(writer, slot.GetReference());
    }
}
