/// <summary>
/// Reads a char array given an int, and writes a char array.
/// </summary>
internal interface IChunkReader
{
  char[] ReadChunk(int p0);

  void WriteChunk(char[] p0);
}
