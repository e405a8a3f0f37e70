using System.IO;

/// <summary>
/// Reads <see cref="DirectoryField"/> items from a binary stream.
/// </summary>
internal sealed class ItemReader : DirectoryReaderBase
{
  /// <summary>Initializes a new instance of the <see cref="ItemReader"/> class. </summary>
  public ItemReader()
  {
  }

  /// <summary>Reads a field from the stream. </summary>
  /// <param name="reader">Data stream.</param>
  /// <returns>Field structure.</returns>
  internal override ShallowCopyable ReadItem(BinaryReader reader)
  {
    DirectoryField tag = new DirectoryField();

    // Two 16-bit values are read in order, in the little-endian layout BinaryReader uses.
    tag.d(reader.ReadUInt16());
    tag.v(reader.ReadUInt16());

    return tag;
  }
}
