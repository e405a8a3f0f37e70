/*
 * Read consumes nothing from the reader; it only wraps the flags in a ModeHolder. Write writes
 * nothing.
 */
using System.IO;

internal sealed class ReferenceSerializer3 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags flags, BinaryReader reader, DecoderTables3 tables)
    {
        ModeHolder holder = new ModeHolder(flags);
        flags = holder;
        return true;
    }

    public override void Write(CadEntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
    {
    }
}
