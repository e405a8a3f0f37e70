/// <summary>
/// Checks a pending entry as soon as it is constructed. The parsed object must be a GlyphTable that
/// meets three conditions on the object from wur(), and the first unmet condition throws
/// AiParseException with its own message, so a constructed instance always wraps an entry that
/// passed.
/// </summary>
internal sealed class ContentValidator : ItemContainerBase
{
  private PendingEntry entry;

  public ContentValidator(PendingEntry entry)
  {
    this.entry = entry;
    this.Validate();
  }

  private void Validate()
  {
    GlyphTable table = (object) this.entry.GetParsedObject() as GlyphTable;
    // An object that is not a GlyphTable gives null and fails here before wur() is called. The
    // first key's value is cast directly, so a value of another type throws InvalidCastException
    // instead of AiParseException, and its aifi() array must hold exactly 3 items.
    if (table == null || !table.wur().tft(StringTable.DecodeString(2109501517)) || ((ArrayObject) table.wur().arip(StringTable.DecodeString(2109501517))).aifi().Length != 3)
      throw new AiParseException(StringTable.DecodeString(2109501557));
    if (!table.wur().tft(StringTable.DecodeString(2109501882)) || ((StringValueHolder) table.wur().arip(StringTable.DecodeString(2109501882))).GetText() != StringTable.DecodeString(2109503443))
      throw new AiParseException(StringTable.DecodeString(2109503454));
    // This check uses an is test, so a value that is not ColorSpaceType2 produces AiParseException
    // instead of a cast failure.
    if (!table.wur().tft(StringTable.DecodeString(2109502314)) || !(table.wur().arip(StringTable.DecodeString(2109502314)) is ColorSpaceType2))
      throw new AiParseException(StringTable.DecodeString(2109503294));
  }
}
