/// <summary>
/// Contract that exposes content as a byte array, as a length, or read into a caller buffer at an
/// offset.
/// </summary>
internal interface IChunkReader
{
  byte[] ToBytes();

  int ReadInto(byte[] buffer, int offset);

  int Length();
}
