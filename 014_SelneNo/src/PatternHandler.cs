/*
 * Reads a pattern object's body: its Id, a header that must hold the expected values, the width
 * and height, then a data block taken as a buffer. Any failed check returns early, leaving the
 * pattern with only its Id set and not added to the document's Patterns.
 */
using System.IO;

internal sealed class PatternHandler : CdrObjectReader
{
  protected override void ReadObjectBody(
    ChunkStreamReader reader,
    CdrImageLoader loader,
    SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject,
    int frameEndPosition)
  {
    SelneNo.FileFormats.Cdr.Objects.CdrPattern cdrPattern = cdrObject as SelneNo.FileFormats.Cdr.Objects.CdrPattern;
    if (cdrPattern == null)
      return;
    cdrPattern.Id = reader.ReadInt32();
    // Unless this field is 40, the header is rejected.
    if (reader.ReadInt32() != 40)
      return;
    int width = reader.ReadInt32();
    int height = reader.ReadInt32();
    // Skips 2 bytes, then requires the next Int16 to equal 1.
    reader.GetStream().Seek(2L, SeekOrigin.Current);
    if (reader.ReadInt16() != 1)
      return;
    reader.GetStream().Seek(4L, SeekOrigin.Current);
    int dataSize = reader.ReadInt32();
    // The upper bound keeps dataSize + 23 from overflowing int; for example, dataSize 100 gives
    // size 123.
    if (dataSize < 0 || dataSize > int.MaxValue - 23)
      return;
    int size = dataSize + 23;
    if (size == 0)
      return;
    // Moves by GetRemainingBytes() minus size from the current position, so the size-byte read
    // that follows ends where that remaining count ends.
    reader.GetStream().Seek(reader.GetRemainingBytes() - (long) size, SeekOrigin.Current);
    // Rejects a block longer than the bytes left in the underlying stream.
    if ((long) size > reader.GetStream().Length - reader.GetStream().Position)
      return;
    ImageBufferHolder buffer = reader.ReadBuffer(size);
    // A short read leaves the pattern unfilled and unregistered.
    if (size != buffer.Buffer.Count)
      return;
    cdrPattern.Width = (float) width;
    cdrPattern.Height = (float) height;
    cdrPattern.Data = buffer;
    loader.CdrDocument.Patterns.Add(cdrPattern.Id, cdrPattern);
  }
}
