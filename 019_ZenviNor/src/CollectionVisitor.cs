/*
 * Applies a font entry, found by index or by code in the fonts collection, to a GlyphRun, then
 * passes the run to one object per ushort in that entry, each created by the factory from the
 * shape file handle.
 */
using System;

#nullable disable

internal sealed class CollectionVisitor : IValueRouter
{
  private EntryCollection6 fonts;
  private EntityHandle2 shapeFile;
  private IFactoryProvider textStyleTable;

  internal CollectionVisitor(EntryCollection6 fonts, EntityHandle2 shapeFile, IFactoryProvider textStyleTable)
  {
    if (fonts == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923716635));
    this.fonts = fonts;
    this.shapeFile = shapeFile;
    this.textStyleTable = textStyleTable;
  }

  public void Route(int index, GlyphRun geometry)
  {
    this.Route(this.fonts[index], geometry);
  }

  public void Route(string name, GlyphRun geometry)
  {
    this.Route(this.fonts.FindByCode(name), geometry);
  }

  private void Route(IndexedBuffer2 font, GlyphRun geometry)
  {
    // A null entry from either lookup is reported as ArgumentNullException.
    if (font == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923716664));
    // Layout is set before the loop, so every created object receives a run already laid out with
    // this font.
    geometry.SetLayout(font);
    foreach (ushort index in font.ToArray())
      this.textStyleTable.Create(this.shapeFile, index).__nfd582c73a2bbb0dbab1cf26a(geometry);
  }
}
