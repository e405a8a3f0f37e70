/// <summary>
/// Translates between glyph indexes and characters through the session's character-map table.
/// ReadChar goes from glyph to character, using a reverse array built once from the primary record
/// or, for the excluded platform/encoding pair, the PostScript glyph name. GetEntry goes from
/// character to glyph. SetEntry writes through to the table.
/// </summary>
internal sealed class GlyphMapper2 : IEntryTable
{
  private DocumentSession session;
  private char[] reverseMap;

  internal GlyphMapper2(DocumentSession session) => this.session = session;

  public char ReadChar(EquatableKey key)
  {
    IntegerKey glyphKey = key as IntegerKey;
    if (glyphKey == null)
      return '\0';
    NameRecordBase record = this.session.Core().GetCharacterMapTable().GetPrimary();
    // The reverse array is used when a primary record exists and it is not platform 3 with
    // encoding 0. The other cases fall back to glyph names below.
    if (record != null && (record.GetPlatformId() != (byte) 3 || record.GetEncodingId() != (ushort) 0))
    {
      if (this.reverseMap == null)
      {
        // The array is built on the first call and never rebuilt, so SetEntry changes made later
        // do not reach it.
        this.reverseMap = new char[(int) this.session.Core().GetMaximumProfile().GetGlyphCount()];
        // The loop covers all 65536 char values. The explicit break is needed because c <=
        // ushort.MaxValue is always true, and ++c would wrap to zero and loop forever.
        for (char c = '\0'; c <= ushort.MaxValue; ++c)
        {
          int index = record.GetGlyphIndex(c);
          // Glyph 0 is never recorded. When several chars map to one glyph, the highest char wins.
          if (index > 0 && index < this.reverseMap.Length)
            this.reverseMap[index] = c;
          if (c >= ushort.MaxValue)
            break;
        }
      }
      if (glyphKey.GetValue() < 0 || glyphKey.GetValue() >= this.session.Core().GetMaximumProfile().GetGlyphCount())
        return '\0';
      return this.reverseMap[glyphKey.GetValue()];
    }
    if (this.session.Core().GetPostScriptTable() != null)
    {
      string glyphName = this.session.Core().GetPostScriptTable().GetGlyphName(glyphKey.GetValue());
      if (glyphName != ResourceStrings2.GetString(-923455290))
        return NameClassifier.GetInstance().GetCharacter(glyphName);
    }
    return '\0';
  }

  public void SetEntry(ushort glyphIndex, char character)
  {
    this.session.Core().GetCharacterMapTable().Apply(character, glyphIndex);
  }

  public EquatableKey GetEntry(int code) => this.GetEntryCopy(code);

  public EquatableKey GetEntryCopy(int code)
  {
    IntegerKey result = null;
    NameRecordBase record = this.session.Core().GetCharacterMapTable().GetPrimary();
    if (record != null)
    {
      int glyphIndex = record.GetGlyphIndex(code);
      if (glyphIndex < this.session.GetCount())
      {
        // An index at or past the session count is treated as 0. Codes below 256 that land on 0
        // retry at 61440 + code, so 0x41 retries 0xF041.
        if (glyphIndex == 0 && code < 256)
          glyphIndex = record.GetGlyphIndex((ushort) (61440 + code));
      }
      else
      {
        glyphIndex = 0;
      }
      result = new IntegerKey(glyphIndex);
    }
    // The result is null when the table has no primary record.
    return result;
  }

  public EquatableKey FindEntry(CharRange range, char character)
  {
    UShortRange ushortRange = range as UShortRange;
    IntegerKey result = null;
    if (ushortRange != null)
      result = new IntegerKey(this.session.Core().GetCharacterMapTable().Get(ushortRange.GetRangeStart(), ushortRange.GetRangeEnd())[0].GetGlyphIndex(character));
    return result;
  }
}
