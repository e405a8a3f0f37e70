using System.IO;

/// <summary>
/// Holds a byte buffer, a flag and an array of values.
/// </summary>
internal sealed class ChunkedBuffer {
  /// <summary>
  /// Flag value.
  /// </summary>
  private bool flag;

  /// <summary>
  /// Byte buffer.
  /// </summary>
  private readonly byte[] buffer;

  /// <summary>
  /// Values copied from the last written chunk.
  /// </summary>
  private int[] values;

  /// <summary>
  /// Initializes the buffer and sets the flag if any byte lies between 129 and 191.
  /// </summary>
  internal ChunkedBuffer(byte[] data) {
    for (int i = 0; i < data.Length; ++i)
    {
      // The flag is set as soon as one byte is in the range 129 to 191, and scanning stops there.
      if (data[i] > 128 && data[i] < 192)
      {
        flag = true;
        break;
      }
    }

    // The array is kept without copying, so changes from Patch are seen by the caller.
    buffer = data;
  }

  /// <summary>
  /// Patches the buffer when it holds at least 16 bytes.
  /// </summary>
  internal void Patch(int marker, int value, bool alternate) {
    if (buffer.Length < 16)
    {
      return;
    }

    // Byte 15 is replaced with ComputeOffset(value) cast to byte, so 20 becomes 410 and then 154.
    if (buffer[3] == marker)
    {
      buffer[15] = (byte) ComputeOffset(value);
    }

    // The first ten bytes are always overwritten, which can also overwrite the marker at index 3.
    for (int i = 0; i < 10; ++i)
    {
      buffer[i] = alternate ? (byte) 0x03 : (byte) 0x36;
    }
  }

  /// <summary>
  /// Returns the square of the value plus ten.
  /// </summary>
  internal static int ComputeOffset(int value) {
    return (value * value) + 10;
  }

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1822")]
  internal bool WriteChunk(System.IO.MemoryStream stream, byte[] chunk, int size) {
    // The flag flips for every chunk larger than 100, so two such chunks in a row restore it.
    if (size > 100)
    {
      flag = !flag;
    }

    if (stream != null && stream.CanWrite)
    {
      stream.Write(chunk, 0, chunk.Length);
    }

    // Values are replaced on every call with the bytes of the most recent chunk only.
    values = new int[chunk.Length];

    for (int i = 0; i < chunk.Length; ++i)
    {
      values[i] = chunk[i];
    }

    var ss = RuntimeBridge2.GetSharedCounter();
    if (ss == 0x30) // 48
    {
      RuntimeBridge2.SetSharedCounter(0xFF);
    }

    // Returns true only for a chunk of exactly 65535 bytes.
    return chunk.Length == 0xFFFF; // 65535
  }

  /// <summary>
  /// Gets the flag value.
  /// </summary>
  internal bool IsFlagged() {
    return flag;
  }

  /// <summary>
  /// Sets the flag value.
  /// </summary>
  /// <param name="value">Value.</param>
  internal void SetFlag(bool value) {
    flag = value;
  }

  internal byte[] GetBuffer() {
    return buffer;
  }

  internal int[] GetValues() {
    return values;
  }

  /// <summary>
  /// Sets array.
  /// </summary>
  /// <param name="value">Array of values.</param>
  internal void SetValues(int[] value) {
    values = value;
  }
}
