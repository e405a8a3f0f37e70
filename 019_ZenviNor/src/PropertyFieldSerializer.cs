/// <summary>
/// Reads and writes a NodeReference. Reading takes a 16-bit target and, for records whose offset
/// exceeds 4, a 16-bit index; writing emits only the target word. Both methods reject other element
/// types with ArgumentException.
/// </summary>
internal sealed class PropertyFieldSerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        NodeReference reference = element as NodeReference;

        if (reference == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        reference.SetTarget((Target)reader.ReadUInt16());

        // At an offset of 4 or less only the target is read, and the index keeps its previous
        // value.
        if (record.GetOffset() > 4)
        {
            reference.SetIndex(reader.ReadUInt16());
        }
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        NodeReference reference = element as NodeReference;

        if (reference == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteWord((int)reference.GetTarget());
    }
}
