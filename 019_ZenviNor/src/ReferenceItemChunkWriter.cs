/// <summary>
/// WriteChunk reads a point from the stream reader and stores it on a ReferenceItem. WriteHeader
/// writes that item's point in Y, X order. Both throw ArgumentException, naming this class and the
/// element's type, when given any other element.
/// </summary>
internal sealed class ReferenceItemChunkWriter : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ReferenceItem item = element as ReferenceItem;
        if (item == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        item.SetPoint(reader.ReadPoint());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ReferenceItem item = element as ReferenceItem;
        if (item == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WritePointYX(item.GetPoint());
    }
}
