/*
 * Reads and writes the fixed fields of a GraphicsHeaderRecord in one shared order: a 32-bit colour
 * index, then eight 16-bit origin, extent and padding values, then bitmap info handled by
 * CommonSerializer.
 */
using System;

#nullable disable
internal sealed class ShapeSerializer9 : ChunkWriterBase
{
  /// <summary>
  /// Fills the element from the reader. It reads 20 bytes of fixed fields (4 + 8 × 2), then bitmap
  /// info read with default flags relative to the record's offset.
  /// </summary>
  public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
  {
    // Any other element type is rejected with an ArgumentException that names this class and the
    // element's actual type.
    if (!(element is GraphicsHeaderRecord))
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + ((object) element).GetType().Name);
    ((GraphicsHeaderRecord) element).SetHeader((ColorIndex) reader.ReadInt32());
    ((GraphicsHeaderRecord) element).SetOriginX(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetOriginY(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetExtentX(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetExtentY(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetPaddingTop(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetPaddingLeft(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetPaddingBottom(reader.ReadInt16());
    ((GraphicsHeaderRecord) element).SetPaddingRight(reader.ReadInt16());
    CommonSerializer.ReadBitmapInfo(((GraphicsHeaderRecord) element).GetSettings(), reader, default (ChunkFlags), record.GetOffset());
  }

  /// <summary>
  /// Writes the fields in exactly the order WriteChunk reads them. Changing the order or width in
  /// one method without the other shifts and corrupts every later field.
  /// </summary>
  public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
  {
    if (!(element is GraphicsHeaderRecord))
      throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761864) + ((object) element).GetType().Name);
    writer.WriteInt32((int) ((GraphicsHeaderRecord) element).GetHeader());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetOriginX());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetOriginY());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetExtentX());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetExtentY());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetPaddingTop());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetPaddingLeft());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetPaddingBottom());
    writer.WriteInt16(((GraphicsHeaderRecord) element).GetPaddingRight());
    CommonSerializer.WriteBitmapInfo(((GraphicsHeaderRecord) element).GetSettings(), writer);
  }
}
