/// <summary>
/// Reads and writes a linked item reference for LinkedItemHolder elements; any other element type
/// throws ArgumentException naming both types.
/// </summary>
internal sealed class ValueProcessor2 : ChunkWriterBase
{
  public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
  {
    if (!(element is LinkedItemHolder holder))
      throw new global::System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
    holder.SetLinkedItem((LinkedItem) reader.ReadUInt16());
    // The item index follows only when the record offset exceeds 4; WriteHeader writes the linked
    // item alone.
    if (record.GetOffset() <= 4L)
      return;
    holder.SetItemIndex(reader.ReadUInt16());
  }

  public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
  {
    if (!(element is LinkedItemHolder holder))
      throw new global::System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
    writer.WriteWord((int) holder.GetLinkedItem());
  }
}
