/// <summary>
/// Reads and writes the integer value of an IntValueHolder3 element. Reading takes a 24-bit integer
/// from the stream, and writing passes the value to WriteColor. Any other element type raises
/// ArgumentException whose message joins this type's name with the element's type name.
/// </summary>
internal sealed class ReferenceSerializer2 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        IntValueHolder3 holder = element as IntValueHolder3;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }
        holder.SetValue(reader.ReadInt24());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        IntValueHolder3 holder = element as IntValueHolder3;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }
        writer.WriteColor(holder.GetValue());
    }
}
