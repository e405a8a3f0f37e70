/*
 * Read wraps the entity in a SequenceHolder2 holding a 4-byte sequence value and replaces the
 * caller's reference. Write emits no bytes and only sets ImageResource in settings to Packed.
 */
using System.IO;

internal sealed class GjoSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 entity, BinaryReader reader, DecoderTables3 settings)
    {
        SequenceHolder2 holder = new SequenceHolder2(entity);
        holder.SetSequence(reader.ReadInt32());
        entity = holder;
        return true;
    }

    public override void Write(ImageWrapper2 entity, BinaryWriter writer, ResourceHolder7 settings)
    {
        settings.ImageResource = CodecKind.Packed;
    }
}
