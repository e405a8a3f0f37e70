/*
 * Reads bytes and single-byte characters in order from an in-memory array, advancing position on
 * every read except PeekByte. Each read first calls EnsureInRange, which throws
 * IndexOutOfRangeException once position reaches the end, so callers check HasMore or Remaining
 * first.
 */
using System;

internal sealed class ByteStreamReader
{
  private byte[] data;
  private long position;

  public ByteStreamReader(byte[] data)
  {
    this.data = data;
    this.position = 0L;
  }

  public long Remaining() => (long) this.data.Length - this.position;

  public bool HasMore() => this.Remaining() > 0L;

  public int PeekByte()
  {
    this.EnsureInRange();
    return (int) this.data[this.position];
  }

  public byte ReadByte()
  {
    this.EnsureInRange();
    byte[] buffer = this.data;
    long current;
    long num = (current = this.position) + 1L;
    this.position = num;
    int index = (int) current;
    return buffer[index];
  }

  public char ReadChar()
  {
    this.EnsureInRange();
    byte[] buffer = this.data;
    long current;
    long num = (current = this.position) + 1L;
    this.position = num;
    int index = (int) current;
    // Convert.ToChar maps the byte straight to the character with that code, so 0xE9 gives 'é'.
    return Convert.ToChar(buffer[index]);
  }

  /// <summary>
  /// Like the single reads, this advances the position past the characters read.
  /// </summary>
  public char[] ReadChars(int count)
  {
    // The range check runs first, so even ReadChars(0) throws at the end of the data. With 10
    // bytes and position 8, ReadChars(3) fails because 8 + 3 > 10.
    this.EnsureInRange();
    if (this.position + (long) count > (long) this.data.Length)
      throw new IndexOutOfRangeException(string.Format(StringTable.DecodeString(2109646194), (object) count));
    char[] dataDest = new char[count];
    for (int i = 0; i < count; i++)
      dataDest[i] = Convert.ToChar(this.data[this.position + i]);
    this.position += (long) count;
    return dataDest;
  }

  private void EnsureInRange()
  {
    if (this.position < 0L || this.position >= (long) this.data.Length)
      throw new IndexOutOfRangeException(StringTable.DecodeString(2109645979));
  }
}
