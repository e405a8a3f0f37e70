/*
 * Builds an Aspose.Diagram character-format record for watermark text at the given index, with
 * unit font scale and normal position. It then copies the font family, colour, size, strikeout and
 * bold, italic and underline flags from the watermark font.
 */
using Aspose.Diagram;
using GalnoRas.Watermark.Contents.Diagram;

#nullable disable

internal static class DiagramCharFactory
{
  public static Char CreateChar(int index, GalnoRas.Watermark.Watermarks.Font font, GalnoRas.Watermark.Watermarks.Color color, DiagramContent content)
  {
    Char char1 = new Char()
    {
      IX = index,
      FontScale = {
        Value = 1.0
      },
      Pos = {
        Value = PosValue.Normal
      }
    };
    DiagramCharFactory.ApplyFont(char1, font, color, content);
    return char1;
  }

  private static void ApplyFont(Char target, GalnoRas.Watermark.Watermarks.Font font, GalnoRas.Watermark.Watermarks.Color color, DiagramContent content)
  {
    // Editable formats take the font by name. Otherwise the Char refers to an id in the diagram's
    // font table, and the family is added first when FindFontId returns a negative value.
    if (content.IsEditableFormat())
    {
      target.FontName.Value = font.FamilyName;
    }
    else
    {
      int fontId = content.FindFontId(font.FamilyName);
      if (fontId < 0)
        fontId = content.AddFont(font.FamilyName);
      target.Font.Value = fontId;
    }
    target.Color.Value = ColorConverter.ajnf(color);
    // The font size is given in points but stored on the Char in inches.
    target.Size.Value = UnitConverter6.PointsToInches((double) font.Size);
    if (font.Strikeout)
      target.Strikethru.Value = BOOL.True;
    // The style flags are OR-ed together, so a bold italic font gives Bold | Italic. With no flags
    // set, the style stays Undefined.
    StyleValue styleValue = StyleValue.Undefined;
    if (font.Bold)
      styleValue |= StyleValue.Bold;
    if (font.Italic)
      styleValue |= StyleValue.Italic;
    if (font.Underline)
      styleValue |= StyleValue.UnderLine;
    target.Style.Value = styleValue;
  }
}
