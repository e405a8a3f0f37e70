/*
 * Builds a header stream seeded with the fcc bytes and a separate UTF-16 text stream, while
 * tracking a counter, a mode byte and a weight. The constructor fixes the primary payload.
 * SetSecondary must supply the second payload before Flush, which walks the header from its last
 * byte backward, compares it with that payload's values and updates the shared EncodingState2.
 * AppendText and Flush both change counter or weight, so their order changes the results.
 */
using System.IO;
using System.Text;

#nullable disable

internal sealed class BlockWriter3
{
  private byte counter;
  private MemoryStream headerBuffer;
  private byte mode;
  private byte[] flags;
  private int weight;
  private MemoryStream textBuffer;
  private BinaryPayload3 primary;
  private BinaryPayload3 secondary;

  internal BlockWriter3(BinaryPayload3 node, byte[] fcc, bool isBigEndian, bool addTerminatingZeros)
  {
    this.headerBuffer = new MemoryStream();
    this.mode = byte.MaxValue;
    this.textBuffer = new MemoryStream();
    // Counter and mode are taken from fcc only when exactly one of the two flags is true, and fcc
    // then needs at least two bytes.
    if (isBigEndian != addTerminatingZeros)
    {
      this.counter = fcc[0];
      this.mode = fcc[1];
    }
    this.headerBuffer.Write(fcc, 0, fcc.Length);
    if (this.ComputeFlags(fcc))
      this.weight = 10;
    if (!node.IsBinary())
      node.ComputeOffset(0);
    this.primary = node;
  }

  internal bool ComputeFlags(byte[] fcc)
  {
    // Builds one flag byte per fcc byte from that byte's high bit (128) combined with bit value 2.
    // fcc must be non-empty because flags[0] is read.
    this.flags = new byte[fcc.Length];
    for (int index = 0; index < fcc.Length; ++index)
    {
      this.flags[index] = (byte) (fcc[index] & 128);
      this.flags[index] |= (byte) 2;
    }
    return (this.flags[0] & 8) == 8;
  }

  internal bool AppendText(byte[] fcc, string str)
  {
    fcc = Encoding.Unicode.GetBytes(str);
    this.textBuffer.Write(fcc, 0, fcc.Length);
    this.Advance();
    // Example: appending "abc" to an empty buffer writes 6 bytes, and since 6 < 16 the result is
    // true.
    return this.textBuffer.Length < 16L;
  }

  internal BinaryPayload3 SetSecondary(int[] branches, BinaryPayload3 node)
  {
    this.secondary = node;
    return this.primary;
  }

  internal void Flush(bool isCornerNode)
  {
    if (isCornerNode)
      this.counter = (byte) 0;
    if (this.headerBuffer.Length <= 0L)
      return;
    // Example: a 4-byte header gives count 3, so indices 3, 2 and 1 are visited. For any non-empty
    // length, count never exceeds it, so index stays in range.
    int count = (int) this.headerBuffer.Length / 2 + 1;
    byte[] array = this.headerBuffer.ToArray();
    if (EncodingState2.GetMode() == 255)
      EncodingState2.SetMode(128);
    int index = array.Length - 1;
    for (int step = 0; step < count; ++step)
    {
      if (array[index] == byte.MaxValue)
        ++this.weight;
      if (array[index] != (byte) this.secondary.GetValues()[index])
        EncodingState2.SetThreadIndex(128);
      --index;
    }
  }

  internal void Process(string input, bool addTerminatingZeros)
  {
    int[] values = new StreamReader2(this).dsqx(5U, 5U);
    if (values.Length >= 10)
      this.mode = (byte) values[9];
  }

  private void Advance()
  {
    if (this.weight != 10)
      this.weight += 5;
    // Byte arithmetic wraps in the default unchecked context, so 0 becomes 255.
    --this.counter;
  }

  internal MemoryStream GetHeaderBuffer() => this.headerBuffer;

  internal byte GetCounter() => this.counter;

  internal byte GetMode() => this.mode;

  internal MemoryStream GetTextBuffer() => this.textBuffer;

  internal BinaryPayload3 GetPrimary() => this.primary;

  internal BinaryPayload3 GetSecondary() => this.secondary;
}
