/// <summary>
/// Builds a two-way map between glyph indices and charset identifiers for a CFF font. The first
/// channel gets one identifier per glyph, read from the font's charset at its offset, or taken from
/// a predefined charset when the offset is 0, 1 or 2. The second channel is then sized to the
/// largest identifier and filled as the reverse lookup from identifier to glyph index.
/// </summary>
internal sealed class IndexTableBuilder
{
  private OffsetStreamReader reader;
  private CffFont font;

  public IndexTableBuilder(CffFont font, OffsetStreamReader reader)
  {
    this.reader = reader;
    this.font = font;
  }

  public void BuildIndexMap(ChannelPair16 channels)
  {
    int num = this.font.GetGlyphSet().GetCharStrings().GetCount();
    channels.SetFirstChannel(new ushort[num]);
    if (this.font.GetGlyphSet().GetTopDict().GetCharsetOffset() > 2L)
    {
      this.reader.Seek(this.font.GetGlyphSet().GetTopDict().GetCharsetOffset());
      byte format = this.reader.ReadUInt8();
      if (format == (byte) 0)
      {
        // Format 0 lists one identifier per glyph; glyph 0 is not stored and keeps identifier 0.
        for (int index = 1; index < num; ++index)
          channels.GetFirstChannel()[index] = this.reader.ReadUShortBigEndian();
      }
      else if ((uint) (format - 1) <= 1U)
      {
        // Formats 1 and 2 store ranges: a first identifier, then a count of extra glyphs that
        // takes one byte in format 1 and two in format 2. With first 10 and left 2, the inner loop
        // gives three glyphs the identifiers 10, 11 and 12.
        int index = 1;
        while (index < num)
        {
          ushort first = this.reader.ReadUShortBigEndianChecked();
          int left;
          if (format == (byte) 1)
            left = (int) this.reader.ReadUInt8();
          else
            left = (int) this.reader.ReadUShortBigEndianChecked();
          int count = 0;
          while (index < num && count <= left)
          {
            channels.GetFirstChannel()[index] = first;
            ++count;
            ++index;
            ++first;
          }
        }
      }
    }
    else
    {
      switch ((int) this.font.GetGlyphSet().GetTopDict().GetCharsetOffset())
      {
        case 0:
          for (int index = 0; index < num; ++index)
            channels.GetFirstChannel()[index] = PredefinedCharsets.GetInstance().GetIsoAdobeCharset().GetSid((byte) index);
          break;
        case 1:
          for (int index = 0; index < num; ++index)
            channels.GetFirstChannel()[index] = PredefinedCharsets.GetInstance().GetExpertCharset().GetSid((byte) index);
          break;
        case 2:
          for (int index = 0; index < num; ++index)
            channels.GetFirstChannel()[index] = PredefinedCharsets.GetInstance().GetExpertSubsetCharset().GetSid((byte) index);
          break;
      }
    }
    // Finds the largest identifier so the reverse table can be indexed by it directly.
    int index1 = 0;
    for (int index2 = 0; index2 < num; ++index2)
    {
      if ((int) channels.GetFirstChannel()[index2] > index1)
        index1 = (int) channels.GetFirstChannel()[index2];
    }
    channels.SetSecondChannel(new ushort[index1 + 1]);
    for (int index3 = 0; index3 < index1 + 1; ++index3)
      channels.GetSecondChannel()[index3] = (ushort) 0;
    // Identifiers that no glyph uses stay 0; if two glyphs share one, the higher glyph index wins.
    for (int index4 = 0; index4 < num; ++index4)
      channels.GetSecondChannel()[(int) channels.GetFirstChannel()[index4]] = (ushort) index4;
  }
}
