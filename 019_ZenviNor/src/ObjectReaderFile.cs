/*
 * Replaces the header with a FlagsHolder built from it, whose flags are the next four
 * little-endian bytes of the stream; it returns true once that read completes.
 */
using System.IO;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
internal sealed class ObjectReaderFile : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 template, Stream rootStream)
    {
        var acDesignCenterObject = new FlagsHolder(template);
        BinaryReader reader = new BinaryReader(rootStream);
        acDesignCenterObject.SetFlags(reader.ReadUInt32());
        template = acDesignCenterObject;
        return true;
    }
}
