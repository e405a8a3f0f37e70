/// <summary>
/// Buffered cipher contract: initialised with a flag and a ByteArrayBase, then bytes are passed
/// through Transform and Read overloads that either return a new array or fill a caller's array at
/// an offset and return an int.
/// </summary>
internal interface IBufferedCipher
{
  string Algorithm();

  void Initialize(bool p0, ByteArrayBase p1);

  int BlockSize();

  int TransformValue(int p0);

  int SetBlockSize(int p0);

  byte[] TransformBytes(byte[] p0);

  byte[] TransformBytesRange(byte[] p0, int p1, int p2);

  int TransformInto(byte[] p0, byte[] p1, int p2);

  int TransformIntoRange(byte[] p0, int p1, int p2, byte[] p3, int p4);

  byte[] FinalBlock();

  byte[] ReadBytes(byte[] p0);

  byte[] ReadBytesRange(byte[] p0, int p1, int p2);

  int TransformOffset(byte[] p0, int p1);

  int ReadInto(byte[] p0, byte[] p1, int p2);

  int ReadIntoRange(byte[] p0, int p1, int p2, byte[] p3, int p4);

  void Reset();
}
