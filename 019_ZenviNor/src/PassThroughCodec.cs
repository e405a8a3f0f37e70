/*
 * Reading wraps the given flags in a CodecWrapper, consumes no stream bytes and returns true.
 * Writing emits nothing.
 */
using System.IO;

internal sealed class PassThroughCodec : HeaderCodec
{
    public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 c)
    {
        CodecWrapper wrapper = new CodecWrapper(value);
        value = wrapper;
        return true;
    }
    public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 pos)
    {
    }
}
