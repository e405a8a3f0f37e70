/// <summary>
/// Reads and writes a single 16-bit integer for ShortValueHolder2 elements. Any other element type
/// makes both methods throw ArgumentException.
/// </summary>
internal sealed class EntityCodec : ChunkWriterBase
{
    /// <summary>
    /// Takes one Int16 from reader and stores it in the holder.
    /// </summary>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
         switch (element)
        {
            case ShortValueHolder2 holder: 
                holder.SetValue(reader.ReadInt16());
                break;
            default:
                throw new System.ArgumentException(this.GetType().Name + " only supports ColladaRepeatableValue. Passed Type: " + element.GetType().Name);
        }
    }

    /// <summary>
    /// Writes the holder's current value as one Int16.
    /// </summary>
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        if (element is ShortValueHolder2 holder)
        {
            writer.WriteInt16(holder.GetValue());
        }
        else
        {
            throw new System.ArgumentException(this.GetType().Name + " only supports ColladaRepeatableValue. Passed Type: " + element.GetType().Name);
        }           
    }
}
