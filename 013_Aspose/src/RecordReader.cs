using System.IO;

/// <summary>
/// Reads a brush descriptor record.
/// </summary>
internal sealed class RecordReader : RecordReaderBase
{
  /// <summary>Initializes a new instance of the <see cref="RecordReader"/> class. </summary>
  public RecordReader()
  {
  }

  /// <summary>Reads record data from the stream. </summary>
  /// <param name="reader">Stream.</param>
  /// <returns>Record object.</returns>
  internal override RecordBase ReadRecord(BinaryReader reader)
  {
    BrushDescriptor fillOrder = new BrushDescriptor();

    // The body is read entirely by the brush reader and wrapped in the descriptor.
    fillOrder.d((BrushBase2)new BrushReader().ReadRecord(reader));

    return fillOrder;
  }
}
