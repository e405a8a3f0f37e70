/*
 * Builds a TextFont from an EMF logical font: the trimmed face name (empty when null), the
 * absolute height as size, and style flags. A positive height then resizes the result through
 * akej.
 */
using System;
using System.Drawing;
using SelneNo.FileFormats.Emf.Emf.Objects;

[SingleUse]static class EmfFontConverter {

  [SingleUse]public static TextFont CreateFont(EmfLogFont font) {
    string faceName = font.Facename != null ? font.Facename.Trim() : string.Empty;
    float size = Math.Abs(font.Height);
    FontStyle style = FontStyle.Regular;
    // Weight 700 or more means bold; 400 stays regular.
    if ((int)font.Weight >= 700)  {
      style |= FontStyle.Bold;
    } 

    if (font.Italic > 0)  {
      style |= FontStyle.Italic;
    } 

    if (font.Underline > 0)  {
      style |= FontStyle.Underline;
    } 

    if (font.Strikeout > 0)  {
      style |= FontStyle.Strikeout;
    } 
    
    TextFont result = FontFactory2.bajj().qky(faceName, size, style);
    if (font.Height > 0)  {
      result.akej((int)Math.Round(result.akei() * (result.akei() / result.akem())));
    } 

    return result;
  }

}
