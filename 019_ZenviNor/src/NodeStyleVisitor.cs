/// <summary>
/// Reads and writes the area of a RectangleHolder: reading takes the rectangle's edges from the
/// stream, and writing emits the area through WriteRectangleReversed. Any other element type makes
/// either direction throw ArgumentException naming this class and the element's type.
/// </summary>
internal sealed class NodeStyleVisitor : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        RectangleHolder holder = element as RectangleHolder;
        if (holder == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        holder.SetArea(reader.ReadRectangleEdges());
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        RectangleHolder holder;
        if ((holder = element as RectangleHolder) == null)
        {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteRectangleReversed(holder.GetArea());
    }
}
