/// <summary>
/// Reads a chunk's bytes as a UTF-16 string into a TextChunk; an empty array gives empty text
/// without decoding.
/// </summary>
[LabelAttribute]
internal sealed class StringValueReader : IChunkReader2
{
  public StringValueReader()
  {
  }

  public int GetCount() => 1045;

  public BinaryRecord ReadChunk(byte[] data)
  {
    TextChunk chunk = new TextChunk();
    if (data.Length == 0)
      chunk.Text = string.Empty;
    else
      chunk.Text = PsdStrings.ReadUtf16String(data);
    return (BinaryRecord) chunk;
  }
}
