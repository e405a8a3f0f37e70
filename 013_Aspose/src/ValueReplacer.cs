internal sealed class ValueReplacer : IRowWriter, IIndexWriter, ISummable
{
  private readonly int replacementValue;
  private readonly IRowWriter inner;
  private readonly int sourceValue;

  /// <summary>Initializes a new instance of the <see cref = "ValueReplacer" /> class. </summary>
  /// <param name = "sourceValue">Value to replace.</param>
  /// <param name = "replacementValue">Value to write instead.</param>
  /// <param name = "inner">Writer that receives the data.</param>
  internal ValueReplacer(int sourceValue, int replacementValue, IRowWriter inner)
  {
    this.sourceValue = sourceValue;
    this.replacementValue = replacementValue;
    this.inner = inner;
  }

  /// <summary>Writes the given indices through a value remapper. </summary>
  /// <param name="cObject0">Region.</param>
  /// <param name="buffer">The data to write.</param>
  /// <param name="offset">First buffer.</param>
  /// <param name="stream">Second buffer.</param>
  public void WriteIndices(BlockRegion cObject0, int[] buffer, ColorBuffer offset, ColorBuffer stream)
  {
    // A new remapper is built on every call with the same values and writer.
    ValueRemapper ravCompress = new ValueRemapper(this.sourceValue, this.replacementValue, this.inner);
    ravCompress.WriteIndices(cObject0, buffer, offset, stream);
  }

  /// <summary>Replaces matching values and writes the row. </summary>
  /// <param name="cObject0">Region.</param>
  /// <param name="palette">Row data.</param>
  /// <param name="writtenBytesNum">First buffer.</param>
  /// <param name="offset">Second buffer.</param>
  public void WriteRow(BlockRegion cObject0, long[] palette, ColorBuffer writtenBytesNum, ColorBuffer offset)
  {
    // When both values are zero the row passes through unchanged.
    if (this.sourceValue != 0 || this.replacementValue != 0)
    {
      long source64 = ToArgb64(this.sourceValue);
      long replacement64 = ToArgb64(this.replacementValue);
      for (int i = 0; i < palette.Length; i++)
      {
        // Zero entries are replaced as well as entries equal to the source value.
        if (palette[i] == source64 || palette[i] == 0)
        {
          palette[i] = replacement64;
        }
      }
    }

    this.inner.WriteRow(cObject0, palette, writtenBytesNum, offset);
  }

  public long SumInner(long value)
  {
    long num = 0;
    // Only an inner writer that is summable contributes; otherwise the result is 0.
    if (this.inner is ISummable updatedPaletteSize)
    {
      num = num + updatedPaletteSize.SumInner(value);
    }

    return num;
  }

  private static long ToArgb64(int argb)
  {
    long result = 0;
    for (int shift = 0; shift < 32; shift += 8)
    {
      result |= (((argb >> shift) & 0xFF) * 0x101L) << (shift * 2);
    }

    return result;
  }
}
