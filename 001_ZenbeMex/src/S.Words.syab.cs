/*
 * Font description contract that gives family, size, style, vertical metrics, glyph presence and
 * width per code point, and string measurement.
 */
using System.Drawing;

internal interface IFontDescriptor
{
  string FamilyName();

  float Size();

  FontStyle Style();

  float Ascent();

  float Descent();

  float InternalLeading();

  FontBase FontOptions();

  bool IsVertical();

  bool HasGlyph(int codePoint);

  SizeF MeasureString(ItemList<char> text);

  float GetCharWidth(int codePoint);
}
