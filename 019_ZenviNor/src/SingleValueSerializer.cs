/// <summary>
/// Handles an optional float scale that is present only when the ScaleReader's second value is
/// positive. Read wraps the incoming flags in a ScaleReader and replaces them with it, always
/// returning true.
/// </summary>
internal sealed class SingleValueSerializer : HeaderCodec
{
    public override bool Read(ref CadEntityFlags flags, System.IO.BinaryReader reader, DecoderTables3 tables)
    {
        ScaleReader scaleReader = new ScaleReader(flags);
        if (scaleReader.GetSecondValue() > 0)
        {
            scaleReader.SetScale((float)reader.ReadSingle());
        }
        flags = scaleReader;
        return true;
    }

    public override void Write(CadEntityFlags flags, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        ScaleReader scaleReader = flags as ScaleReader;
        if (scaleReader.GetSecondValue() <= 0)
        {
            return;
        }
        writer.Write((float)scaleReader.GetScale());
    }
}
