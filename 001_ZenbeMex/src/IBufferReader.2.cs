/*
 * Reader over a buffer. It offers positional reads and peeks, record and segment reads chosen by
 * offset, kind and format into a caller's array range, Open and Close calls, and a has-more check.
 */
#nullable disable
internal interface IBufferReader
{
  int ReadAt(int position);

  int ReadAt(int position, int count);

  int Peek(int position);

  ReadResult ReadRecord(
    long offset,
    short kind,
    EffectFormat format,
    int index,
    byte[] buffer,
    int start,
    int count);

  ByteSegment ReadSegment(long offset, short kind, EffectFormat format, byte[] buffer, int start, int count);

  void Open();

  void Close();

  bool HasMore();
}
