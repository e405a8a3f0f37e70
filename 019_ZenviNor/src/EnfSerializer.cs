/*
 * Read replaces the caller's entity with a ModeAccessor wrapping it, consumes no bytes and reports
 * success. Write emits nothing.
 */
using System.IO;

internal sealed class EnfSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 settings)
    {
        ModeAccessor accessor = new ModeAccessor(entity);
        entity = accessor;
        return true;
    }

    public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 settings)
    {
    }
}
