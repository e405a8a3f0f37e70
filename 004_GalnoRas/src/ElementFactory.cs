/*
 * Cmap table that supplies two subtables, FontTable with (3, 1) and Format12CmapTable with (3,
 * 10), both built from the same glyph ranges and indices, and reports itself as not symbol.
 */
#nullable disable
internal sealed class ElementFactory : CmapTable
{
  protected override IndexedBlock[] CreateSubtables()
  {
    IndexedBlock[] subtables = new IndexedBlock[2];
    subtables[0] = (IndexedBlock) new FontTable(3, 1, this.glyphRanges, this.glyphIndices);
    subtables[1] = (IndexedBlock) new Format12CmapTable(3, 10, this.glyphRanges, this.glyphIndices);
    return subtables;
  }

  public override bool IsSymbol => false;
}
