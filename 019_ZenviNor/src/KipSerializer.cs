/*
 * Read replaces the caller's flags, through the ref parameter, with a ModeByteField built from
 * them and always reports success; Write emits nothing.
 */
using System.IO;

internal sealed class KipSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags flags, BinaryReader reader, DecoderTables3 tables)
    {
        ModeByteField field = new ModeByteField(flags);
        flags = field;
        return true;
    }

    public override void Write(CadEntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
    {
    }
}
