/*
 * Reads four integer font metrics from a resource entry, choosing a reader by the entry's font
 * file type. For TrueType and CFF entries it walks the table directory and jumps into three tagged
 * tables, restoring the directory position after each jump so the walk can continue. For Type1
 * entries it takes the values from an adapter over the font program. Any other file type leaves
 * all four metrics at zero, and the private setters mean Create is the only way to fill them.
 */
using System;

internal sealed class FontMetrics2
{
  private int totalHeight;
  private int baseWidth;
  private int descent;
  private int weight;

  public int GetTotalHeight() => this.totalHeight;

  private void SetTotalHeight(int value) => this.totalHeight = value;

  public int GetBaseWidth() => this.baseWidth;

  private void SetBaseWidth(int value) => this.baseWidth = value;

  public int GetDescent() => this.descent;

  private void SetDescent(int value) => this.descent = value;

  public int GetWeight() => this.weight;

  private void SetWeight(int value) => this.weight = value;

  /// <summary>
  /// Returns a fresh instance every call; unmatched file types fall through the switch and return
  /// zeros.
  /// </summary>
  public static FontMetrics2 Create(ResourceEntry2 entry)
  {
    FontMetrics2 metrics = new FontMetrics2();
    switch (entry.GetParent())
    {
      case FontFileType.Type1:
        FontMetrics2.ReadType1Metrics(entry, metrics);
        break;
      case FontFileType.TTF:
      case FontFileType.CFF:
        FontMetrics2.ReadTrueTypeMetrics(entry, metrics);
        break;
    }
    return metrics;
  }

  /// <summary>
  /// Reads the directory header, then one 16-byte entry per table: a 4-byte tag followed by three
  /// 32-bit values.
  /// </summary>
  private static void ReadTrueTypeMetrics(ResourceEntry2 entry, FontMetrics2 metrics)
  {
    HeaderRecord10 header = null;
    using (BinaryStreamReader3 reader = new BinaryStreamReader3(entry.GetItem().GetStream()))
    {
      ReportContext context = ReportContext.CreateEmpty();
      // The header is read from the entry's own offset within the stream, not from position zero.
      long startOffset = entry.GetItem().GetOffset();
      reader.SetPosition(startOffset);
      // The header is a 32-bit value plus four 16-bit values; the loop below takes its entry count
      // from GetFirstWidth of this state.
      context.SetRenderState(new ChannelMaskSet(reader.ReadUInt32(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16()));
      short ascender = 0;
      short descender = 0;
      short lineGap = 0;
      for (int index = 0; index < context.GetRenderState().GetFirstWidth(); ++index)
      {
        string tag = reader.ReadAsciiString(4);
        // The 32-bit field between the tag and the table offset is read and discarded.
        reader.ReadUInt32();
        uint tableOffset = reader.ReadUInt32();
        uint tableLength = reader.ReadUInt32();
        // Tags are compared case-insensitively; a table that is absent simply leaves its values
        // unset.
        if (string.Compare(tag, FourCharCodes.KnownFourCc03, true) == 0)
        {
          long savedPosition = reader.GetPosition();
          // Total height is the 16-bit value 18 bytes into this table; the table offset is used as
          // an absolute stream position.
          reader.SetPosition(tableOffset + 18U);
          metrics.SetTotalHeight(reader.ReadUInt16());
          reader.SetPosition(savedPosition);
        }
        if (string.Compare(tag, FourCharCodes.KnownFourCc04, true) == 0)
        {
          long savedPosition = reader.GetPosition();
          reader.SetPosition(tableOffset + 4U);
          ascender = reader.ReadShort();
          descender = reader.ReadShort();
          lineGap = reader.ReadShort();
          reader.SetPosition(savedPosition);
        }
        if (string.Compare(tag, FourCharCodes.KnownFourCc08, true) == 0)
        {
          long savedPosition = reader.GetPosition();
          reader.SetPosition((long) tableOffset);
          header = new HeaderRecord10(reader.ReadBytes((int) tableLength));
          reader.SetPosition(savedPosition);
        }
      }
      // Weight sums the three vertical values with the descender made positive, e.g. 800 + |-200|
      // + 90 = 1090; if the table was missing all three are 0.
      metrics.SetWeight(ascender + Math.Abs(descender) + lineGap);
      // Without the KnownFourCc08 table, base width and descent stay 0.
      if (header == null)
        return;
      // IsCompressed chooses which pair of header fields supplies base width and descent.
      metrics.SetBaseWidth(header.IsCompressed() ? header.GetIndex() : (short) header.GetMode());
      metrics.SetDescent(Math.Abs(header.IsCompressed() ? header.GetSlot() : (short) header.GetRate()));
    }
  }

  /// <summary>
  /// Values come back from the adapter as non-integers and are truncated by the int casts.
  /// </summary>
  private static void ReadType1Metrics(ResourceEntry2 entry, FontMetrics2 metrics)
  {
    SourceAdapter2 adapter = new SourceAdapter2(new DocumentAdapter(new FontProgram(entry.GetDirectoryName(), entry.GetParent(), entry.GetItem())));
    metrics.SetBaseWidth((int) adapter.GetEnd());
    metrics.SetDescent((int) adapter.GetStart());
    metrics.SetWeight((int) adapter.GetSweep());
    // Total height is end plus start, e.g. 700 + 200 = 900, summed before truncation.
    metrics.SetTotalHeight((int) (adapter.GetEnd() + adapter.GetStart()));
  }
}
