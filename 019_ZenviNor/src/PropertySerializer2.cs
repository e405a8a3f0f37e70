/// <summary>
/// Fills an IntValueBox from a reader: the value comes from a 24-bit integer and the location from
/// a point. It also writes the box back, emitting the value through WriteColor and the location
/// through WritePointYX. Any other element type throws ArgumentException, with a message that names
/// both this serializer and the element's type.
/// </summary>
internal sealed class PropertySerializer2 : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        if (!(element is IntValueBox box))
            throw new System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        box.SetValue(reader.ReadInt24());
        box.SetLocation(reader.ReadPoint());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        if (!(element is IntValueBox box))
            throw new System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        writer.WriteColor(box.GetValue());
        writer.WritePointYX(box.GetLocation());
    }
}
