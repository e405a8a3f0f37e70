/// <summary>
/// Reads and writes a length-prefixed byte block. CreateBlock stores a 16-bit count through
/// SetSectionIndex and then reads that many bytes. WriteBlock writes the byte count as a word,
/// followed by the bytes.
/// </summary>
internal class BlockWriter4 {
  public virtual SectionState CreateBlock(BinaryStreamReader2 reader, PositionedRecord record) {
    SectionState block = new SectionState();
    block.SetSectionIndex(reader.ReadUInt16());
    block.SetSectionBytes(reader.ReadBytes(block.GetSectionIndex()));
    return block;
  }

  public virtual void WriteBlock(SectionState block, BinaryRecordWriter7 writer) {
    writer.WriteWord(block.GetSectionBytes().Length);
    writer.WriteBytes(block.GetSectionBytes());
  }
}
