/// <summary>
/// Horizontal running-sum processor for 16-bit samples.
/// </summary>
internal sealed class SumDifferencePredictor : OffsetBase
{
  /// <summary>
  /// Indicates if the data format is little-endian.
  /// </summary>
  private readonly bool isLittleEndian;

  /// <summary>
  /// Running sum accumulator.
  /// </summary>
  private ushort accumulator;

  /// <summary>Initializes a new instance of the <see cref="SumDifferencePredictor"/> class. </summary>
  /// <param name="width">Width of image in pixels.</param>
  /// <param name="height">Height of image in pixels.</param>
  /// <param name="type">The image type.</param>
  /// <param name="depth">The original bits per pixel.</param>
  /// <param name="byteOrder">The byte order format.</param>
  public SumDifferencePredictor(int width, int height, int type, BlockRegion depth, ByteOrder byteOrder)
    : base(width, height, type, depth)
  {
    this.isLittleEndian = byteOrder == ByteOrder.LittleEndian;
  }

  /// <summary>
  /// Replaces the given number of 16-bit samples in the buffer with their running sum.
  /// </summary>
  /// <param name="writtenBytesNum">The number of processed samples.</param>
  /// <param name="dataToWrite">The data to process.</param>
  /// <param name="offset">The start position in dataToWrite.</param>
  /// <param name="bufferOffset">Not used.</param>
  /// <param name="bufferDataSize">The number of samples to process.</param>
  protected override void InvertPixels(ref int writtenBytesNum, byte[] dataToWrite, int offset, int bufferOffset, int bufferDataSize)
  {
    // Alias
    ushort cs = this.accumulator;

    if (this.isLittleEndian)
    {
      for (int i = 0; i < bufferDataSize; i++)
      {
        // Addition is in ushort, so the sum wraps modulo 65536; each sample is replaced by the
        // running total including itself.
        cs += (ushort)(dataToWrite[offset] | (dataToWrite[offset + 1]
            << 8));
        dataToWrite[offset] = (byte)cs;
        dataToWrite[offset + 1] = (byte)(cs >> 8);
        offset += 2;
      }
    }
    else
    {
      for (int i = 0; i < bufferDataSize; i++)
      {
        // Big-endian: the high byte comes first, at offset.
        cs += (ushort)(dataToWrite[offset + 1] | (dataToWrite[offset]
            << 8));
        dataToWrite[offset + 1] = (byte)cs;
        dataToWrite[offset] = (byte)(cs >> 8);
        offset += 2;
      }
    }

    // The count grows by samples processed, not by bytes.
    writtenBytesNum = writtenBytesNum + bufferDataSize;

    this.accumulator = cs;
  }

  /// <summary>
  /// Starts new row processing.
  /// Drops row sum value.
  /// </summary>
  protected override void Reset()
  {
    // The sum restarts at zero for each row, so rows are summed independently.
    this.accumulator = 0;
  }

  /// <summary>
  /// Adds the specified samples of the data buffer to the running sum.
  /// </summary>
  /// <param name="bits">Data buffer.</param>
  /// <param name="index">Offset.</param>
  /// <param name="bufferDataSize">Not used.</param>
  /// <param name="scanLineIdx">Number of samples to add.</param>
  protected override void Encode(byte[] bits, int index, int bufferDataSize, int scanLineIdx)
  {
    // Alias
    ushort cs = this.accumulator;

    for (int i = 0; i < scanLineIdx; i++)
    {
      // Samples are read in the byte order given at construction.
      cs += this.isLittleEndian
        ? (ushort)(bits[index] | (bits[index + 1] << 8))
        : (ushort)(bits[index + 1] | (bits[index] << 8));
      index = index + 2;
    }

    this.accumulator = cs;
  }
}
