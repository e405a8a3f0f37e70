using System.IO;

/// <summary>
/// Writes record items into a binary stream.
/// </summary>
internal sealed class ItemWriter : ComponentSerializer
{
  /// <summary>Initializes a new instance of the <see cref="ItemWriter"/> class. </summary>
  public ItemWriter()
  {
  }

  /// <summary>Writes item data into the stream. </summary>
  /// <param name="instruction">Item object.</param>
  /// <param name="writer">Stream.</param>
  internal override void WriteItem(RecordBase instruction, BinaryWriter writer)
  {
    RecordItem fillOrder = (RecordItem)instruction;
    // The value from d is written first, then the body, and a reader must read them in that order.
    writer.Write(fillOrder.d());
    new TableRecordWriter().WriteBody(fillOrder.mcy(), writer);
  }
}
