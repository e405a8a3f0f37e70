using System.IO;

internal sealed class ListDeserializer : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader stream)
    {
        var result = new TypedCountKey();
        result.SetCount(stream.ReadInt32());
        var pathReader = new PathRecordReader();
        result.SetKey((EntityRecord3)pathReader.ReadPayload(stream));
        return result;
    }
}
