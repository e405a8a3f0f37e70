/*
 * Writes one font as a font dictionary, a property object and a character map block. The
 * constructor builds a CharacterMapBuilder that assigns glyph indices, and RecordGlyphs passes
 * text through it as the text is written. ApplyTo later emits the dictionary, the properties and a
 * map built from charMap's contents at that time.
 */
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class FontStyleWriter : FontDescriptorBase
{
  private readonly ImageInfoPropertyWriter propertyWriter;
  private readonly ContentBlock cmapBlock;
  private readonly CharacterMapBuilder charMap;

  public FontStyleWriter(RenderContext3 context, FontStyle style, FontInfo fontInfo, ExportSettingsKind kind, FontOptionFlags flags)
    : base(context, style, fontInfo, kind)
  {
    this.propertyWriter = new ImageInfoPropertyWriter(context, (FontDescriptorBase) this);
    this.cmapBlock = new ContentBlock(context);
    // The flagged state is set before charMap is built because two of its constructor arguments
    // read IsFlagged(). The third argument is true only for an unflagged font at the default
    // compliance level.
    this.SetFlagged(DictionaryHelper.HasFlag((int) flags, 4));
    this.displayName = this.BuildDisplayName();
    this.charMap = new CharacterMapBuilder(fontInfo, this.IsFlagged(), !this.IsFlagged() && context.GetOptions().GetComplianceLevel() == PdfComplianceLevel.Default);
    // The returned index is discarded, so this call matters only for what it changes inside
    // charMap.
    this.charMap.GetGlyphIndex('A');
  }

  internal bool RecordGlyphs(string text, PdfWriter writer)
  {
    bool flag = false;
    for (int index = 0; index < text.Length; ++index)
    {
      char sourceCharacter = text[index];
      // Non-negative indices are written as 16-bit values, and any index of 0 or below sets the
      // result. For indices 36, 37 and -1 it writes two values and returns true.
      int encodingIndex = this.charMap.GetGlyphIndex(sourceCharacter);
      if (encodingIndex >= 0)
        writer.WriteInt16(encodingIndex);
      if (encodingIndex <= 0)
        flag = true;
    }
    return flag;
  }

  public override void Serialize(Stream stream) => this.charMap.WriteTableWithOptions(stream, false, this.IsFlagged());

  internal string EncodeRuns(int defaultWidth)
  {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append('[');
    // Lists only characters whose width, taken from FontRegistry.GetDefault() and converted by
    // ToThousandths, differs from defaultWidth. Each is written as the glyph index and then the
    // width in brackets, with no separators. Against a default of 500, widths 600 and 250 for
    // glyphs 5 and 7 give [5[600]7[250]].
    for (int nIndex = 0; nIndex < this.charMap.GetCharToGlyphMap().GetCount(); ++nIndex)
    {
      char ch = (char) this.charMap.GetCharToGlyphMap().GetKeyAt(nIndex);
      int character = (int) this.charMap.GetCharToGlyphMap().GetValueAt(nIndex);
      int index = this.ToThousandths(FontRegistry.GetDefault().GetGlyph(ch).GetSecondValue());
      if (index != defaultWidth)
      {
        stringBuilder.Append(ValueConverter2.IntToInvariantString(character));
        stringBuilder.Append('[');
        stringBuilder.Append(ValueConverter2.IntToInvariantString(index));
        stringBuilder.Append(']');
      }
    }
    stringBuilder.Append(']');
    return stringBuilder.ToString();
  }

  public override void ApplyTo(ImageResourceWriter writer)
  {
    // The dictionary is written first and names propertyWriter and cmapBlock through DescribeIndex
    // before either is applied.
    this.WriteFontDictionary(writer);
    this.propertyWriter.ApplyTo(writer);
    this.WriteCMap(writer);
  }

  protected override string BuildDescription()
  {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append('F');
    string str = string.Format(StringTable.DecodeString(2109711780), (object) this.GetLayerIndex());
    // Each character is shifted up 17 code points, so '0' (48) becomes 'A' (65).
    for (int index = 0; index < str.Length; ++index)
      stringBuilder.Append((char) ((uint) str[index] + 17U));
    return stringBuilder.ToString();
  }

  private void WriteFontDictionary(ImageResourceWriter writer)
  {
    writer.AddEntry((AdjustmentLayerBase) this);
    writer.WriteOpen();
    writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109726173));
    writer.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109711825));
    writer.WriteNamedValue(StringTable.DecodeString(2109712208), StringTable.DecodeString(2109711810));
    writer.WriteNamedValue(StringTable.DecodeString(2109723222), string.Format(StringTable.DecodeString(2109726153), (object) this.displayName));
    writer.WriteNamedValue(StringTable.DecodeString(2109711856), string.Format(StringTable.DecodeString(2109711851), (object) this.propertyWriter.DescribeIndex()));
    writer.WriteNamedValue(StringTable.DecodeString(2109711639), this.cmapBlock.DescribeIndex());
    writer.WriteClose();
    writer.Finish();
  }

  private void WriteCMap(ImageResourceWriter writer)
  {
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711620));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711699));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711687));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711735));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711720));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711495));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711545));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711533));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711582));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711590));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711384));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711412));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711403));
    // The mapping lines sit between fixed header and trailer lines; the last trailer string is
    // appended twice.
    this.WriteCharMappings();
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711427));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109711437));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109589110));
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109589110));
    this.cmapBlock.ApplyTo(writer);
  }

  private void WriteCharMappings()
  {
    SortedIntObjectList glyphMap = this.BuildGlyphToCharMap();
    // The count line comes first, then one line per glyph and character pair, formatted by
    // FormatIntI.
    this.cmapBlock.AppendFormat(StringTable.DecodeString(2109717377), ValueConverter2.IntToInvariantString(glyphMap.GetCount()));
    for (int nIndex = 0; nIndex < glyphMap.GetCount(); ++nIndex)
    {
      int nValue = glyphMap.GetKeyAt(nIndex);
      int num = (int) glyphMap.GetValueAt(nIndex);
      this.cmapBlock.AppendFormat(StringTable.DecodeString(2109717435), ValueConverter2.FormatIntI(nValue), ValueConverter2.FormatIntI(num));
    }
    this.cmapBlock.AppendLine(StringTable.DecodeString(2109717416));
  }

  private SortedIntObjectList BuildGlyphToCharMap()
  {
    SortedIntObjectList glyphMap = new SortedIntObjectList();
    for (int nIndex = 0; nIndex < this.charMap.GetCharToGlyphMap().GetCount(); ++nIndex)
    {
      int key = this.charMap.GetCharToGlyphMap().GetKeyAt(nIndex);
      int num = (int) this.charMap.GetCharToGlyphMap().GetValueAt(nIndex);
      // Inverts the character-to-glyph map, so mappings are written keyed by glyph index.
      glyphMap[num] = (object) key;
    }
    return glyphMap;
  }
}
