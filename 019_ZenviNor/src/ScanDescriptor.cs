/*
 * Reads and writes a JPEG start-of-scan segment. Read parses the payload, matches each component
 * id to a palette entry and stores the component's table byte in that entry. Write emits the
 * marker, the length and per-component pairs taken back from those entries, then the spectral
 * range. The approximation byte packs two 4-bit values, which the high and low accessors expose.
 */
using ZenviNor.CadExceptions;

internal sealed class ScanDescriptor
{
  public byte Approximation;
  public int[] ComponentIds;
  public byte SpectralStart;
  private int firstValue;
  private int secondValue;
  private int thirdValue;
  /// <summary>
  /// 63 is the last coefficient index of an 8x8 JPEG block, so the default range ends at the final
  /// coefficient.
  /// </summary>
  public byte SpectralEnd = 63;
  private int[] indices = new int[10];

  public ScanDescriptor(byte spectralStart, byte spectralEnd, int high, int low, int[] componentIds)
  {
    this.SetApproximationHigh(high);
    this.SetApproximationLow(low);
    this.SpectralStart = spectralStart;
    this.SpectralEnd = spectralEnd;
    this.ComponentIds = componentIds;
  }

  public ScanDescriptor()
  {
  }

  public int GetApproximationHigh() => (int) (byte) ((uint) this.Approximation >> 4);

  /// <summary>
  /// ORs into the high nibble without clearing it, so the high bits must be zero first, as after
  /// construction; for example, high 2 gives 0x20.
  /// </summary>
  public void SetApproximationHigh(int value) => this.Approximation |= (byte) (value << 4);

  public int GetApproximationLow() => (int) (byte) ((uint) this.Approximation & 15U);

  /// <summary>
  /// Keeps the high nibble and replaces the low one; the value should be 0 to 15, since larger
  /// values spill into the high bits.
  /// </summary>
  public void SetApproximationLow(int value) => this.Approximation = (byte) ((uint) this.Approximation & 240U | (uint) (byte) value);

  public int[] GetIndices() => this.indices;

  public void SetIndices(int[] value) => this.indices = value;

  public int GetFirstValue() => this.firstValue;

  public void SetFirstValue(int value) => this.firstValue = value;

  public int GetSecondValue() => this.secondValue;

  public void SetSecondValue(int value) => this.secondValue = value;

  public int GetThirdValue() => this.thirdValue;

  public void SetThirdValue(int value) => this.thirdValue = value;

  public static ScanDescriptor Read(JpegSegmentReader reader, PaletteRecord palette)
  {
    ScanDescriptor scan = new ScanDescriptor();
    // Skips the two-byte segment length field.
    reader.Skip(2);
    int count;
    reader.ReadByte(out count);
    scan.ComponentIds = new int[count];
    for (int index1 = 0; index1 < count; ++index1)
    {
      int componentId;
      reader.ReadByte(out componentId);
      bool flag = false;
      int index2 = 0;
      // A linear search finds the entry whose GetBitDepth value equals the component id; an id
      // with no match throws.
      for (int index3 = 0; index3 < palette.GetEntries().Length; ++index3)
      {
        if ((int) palette.GetEntries()[index3].GetBitDepth() == componentId)
        {
          flag = true;
          index2 = index3;
          break;
        }
      }
      if (!flag)
        throw new FrameworkException(string.Empty, (Exception) new ImageLoadException(ResourceStrings2.GetString(-923677280)));
      scan.ComponentIds[index1] = componentId;
      int tables;
      reader.ReadByte(out tables);
      palette.GetEntries()[index2].SetPacked((byte) tables);
    }
    int spectralStart;
    reader.ReadByte(out spectralStart);
    int spectralEnd;
    reader.ReadByte(out spectralEnd);
    int approximation;
    reader.ReadByte(out approximation);
    scan.SpectralStart = (byte) spectralStart;
    scan.SpectralEnd = (byte) spectralEnd;
    scan.Approximation = (byte) approximation;
    return scan;
  }

  public static void Write(ByteSink sink, PaletteRecord palette, ScanDescriptor scan)
  {
    sink.WriteByte(byte.MaxValue /*0xFF*/);
    sink.WriteByte((byte) 218);
    // The length counts itself (2), the count byte (1), two bytes per component and the three
    // trailing bytes; for 3 components that is 6 + 6 = 12.
    sink.WriteUInt16((ushort) (6 + 2 * scan.ComponentIds.Length));
    sink.WriteByte((byte) scan.ComponentIds.Length);
    for (int index = 0; index < scan.ComponentIds.Length; ++index)
    {
      // Here the values in ComponentIds serve as indices into the palette entries.
      PngHeader3 entry = palette.GetEntries()[scan.ComponentIds[index]];
      byte num = (byte) ((int) entry.GetPackedHigh() << 4 | (int) entry.GetPackedLow());
      sink.WriteByte(entry.GetBitDepth());
      sink.WriteByte(num);
    }
    sink.WriteByte(scan.SpectralStart);
    sink.WriteByte(scan.SpectralEnd);
    sink.WriteByte(scan.Approximation);
  }
}
