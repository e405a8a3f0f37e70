/*
 * Reads fill-style gradient data from a nested CMX stream into a CmxFillStyle, despite the Write
 * method names. Each entry point reads a different record layout through the context's active
 * reader into one CmxGradient. GetGradient creates that gradient on first use and reuses it
 * afterwards, so successive reads on the same style update the same object.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxFillStyleReader2 : CmxRecordReader2, IRecordWriter<CmxFillStyle>
{
  /// <summary>
  /// Default layout: the full gradient header followed by its colour stops.
  /// </summary>
  public void Write(NestedStreamContext reader, CmxFillStyle style)
  {
    this.SetLinearColor(reader, style);
  }

  public void WriteWithHeader(NestedStreamContext reader, CmxFillStyle style, byte styleValue, int size)
  {
    // Value 1 reads the rate-gradient header without colour stops, 2 reads only the colour stops,
    // and any other value leaves the style unchanged.
    switch (styleValue)
    {
      case 1:
        this.SetRateGradient(reader, style);
        break;
      case 2:
        this.SetFountainColor(reader, style);
        break;
    }
  }

  public void WriteWithTag(NestedStreamContext reader, CmxFillStyle style, ushort index)
  {
    // Only marks the style as a fountain fill and registers it in the reader's options; no bytes
    // are consumed.
    style.FillType = FillTypes.Fountain;
    reader.GetOptions().SetFillStyle(style);
  }

  private void SetLinearColor(NestedStreamContext reader, CmxFillStyle style)
  {
    CmxGradient gradient = this.GetGradient(style);
    gradient.Type = (GradientTypes) reader.GetActiveWriter().ReadUInt16();
    gradient.Screen = reader.GetActiveWriter().ReadUInt16();
    gradient.EdgeOffset = reader.GetActiveWriter().ReadUInt16();
    gradient.Angle = reader.GetActiveWriter().ReadCoordAngle();
    // Two bytes after the angle are skipped relative to the current position; the rate layout has
    // no such gap, so the two header readers are not interchangeable.
    reader.GetActiveStream().Seek(2L, SeekOrigin.Current);
    gradient.CenterXOffset = reader.GetActiveWriter().ReadUInt32();
    gradient.CenterYOffset = reader.GetActiveWriter().ReadUInt32();
    gradient.Steps = reader.GetActiveWriter().ReadUInt16();
    gradient.Mode = reader.GetActiveWriter().ReadUInt16();
    this.SetFountainColor(reader, style);
  }

  private void SetRateGradient(NestedStreamContext reader, CmxFillStyle style)
  {
    CmxGradient gradient = this.GetGradient(style);
    gradient.Type = (GradientTypes) reader.GetActiveWriter().ReadUInt16();
    gradient.Screen = reader.GetActiveWriter().ReadUInt16();
    gradient.EdgeOffset = reader.GetActiveWriter().ReadUInt16();
    gradient.Angle = reader.GetActiveWriter().ReadCoordAngle();
    gradient.CenterXOffset = reader.GetActiveWriter().ReadUInt32();
    gradient.CenterYOffset = reader.GetActiveWriter().ReadUInt32();
    gradient.Steps = reader.GetActiveWriter().ReadUInt16();
    gradient.Mode = reader.GetActiveWriter().ReadUInt16();
    gradient.RateMethod = reader.GetActiveWriter().ReadUInt16();
    gradient.RateValue = reader.GetActiveWriter().ReadUInt16();
  }

  private void SetFountainColor(NestedStreamContext reader, CmxFillStyle style)
  {
    CmxGradient gradient = this.GetGradient(style);
    ushort count = reader.GetActiveWriter().ReadUInt16();
    // ClampCount takes count by reference, so both arrays are sized by whatever value it leaves;
    // each stop read below consumes 4 bytes.
    ClampCount(reader, ref count, 4);
    gradient.Colors = new CmxColor[(int) count];
    gradient.Offsets = new float[(int) count];
    for (ushort index = 0; index < count; ++index)
    {
      ushort colorIndex = reader.GetActiveWriter().ReadUInt16();
      ushort offset = reader.GetActiveWriter().ReadUInt16();
      // The stop colour is looked up by index in the buffer's colour table, so that table needs to
      // hold the index by this point.
      gradient.Colors[(int) index] = reader.GetBuffer().GetColors()[colorIndex];
      // Offsets are stored as hundredths: a stored 50 becomes 0.5f, and 100 becomes 1.0f.
      gradient.Offsets[(int) index] = offset / 100f;
    }
  }

  private CmxGradient GetGradient(CmxFillStyle fillStyle)
  {
    CmxGradient gradient = fillStyle.Gradient;
    if (gradient == null)
    {
      gradient = new CmxGradient();
      fillStyle.Gradient = gradient;
    }
    return gradient;
  }
}
