/*
 * Read ignores the reader and tables, replaces target with a WrappedStream2 wrapping it and
 * returns true; Write writes nothing.
 */
using System.IO;

internal sealed class WrappedStreamHandler : HeaderCodec
{
    public override bool Read(ref CadEntityFlags target, BinaryReader reader, DecoderTables3 tables)
    {
        CadEntityFlags wrapped = new WrappedStream2(target);
        target = wrapped;
        return true;
    }

    public override void Write(CadEntityFlags source, BinaryWriter writer, ResourceHolder7 holder)
    {
    }
}
