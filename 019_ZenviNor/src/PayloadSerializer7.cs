/// <summary>
/// Reads and writes a LayerReference2 chunk in a fixed layout: a 16-bit value for bxqk or bxqj, a
/// 16-bit count, then that many 32-bit integers for bxqh. Both methods reject any element that is
/// not a LayerReference2 by throwing an ArgumentException.
/// </summary>
internal sealed class PayloadSerializer7 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        LayerReference2 layer = element as LayerReference2;
        if (!(element is LayerReference2))
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
        // The order of these reads matches the order WriteHeader writes the fields.
        layer.bxqk(reader.ReadUInt16());
        // The count read here sets how many 32-bit integers ReadInt32Array reads next.
        int count = reader.ReadUInt16();
        layer.bxqh().dkpf(reader.ReadInt32Array(count));
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        LayerReference2 layer = element as LayerReference2;
        if (layer == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteInt16((short)layer.bxqj());
        // The array length is written before its elements, which lets WriteChunk read exactly that
        // many integers back.
        writer.WriteWord(layer.bxqh().dkpe().Length);
        writer.WriteInt32Array(layer.bxqh().dkpe());
    }
}
