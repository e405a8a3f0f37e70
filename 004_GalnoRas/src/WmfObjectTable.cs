/*
 * Keeps metafile graphics objects in an integer-keyed table and decides their indexes, with
 * separate rules for enhanced and classic tables. AddObject assigns the index, DeleteObject frees
 * it, ReserveSlots inserts null placeholders, and AddDefaultObjects seeds stock brushes, pens,
 * fonts and palettes through AddObject.
 */
using System;

#nullable enable
internal sealed class WmfObjectTable
{
  private readonly bool isEnhanced;
  private int nextIndex;
  private readonly IntKeyDictionary<IIndexedResource> objects = new IntKeyDictionary<IIndexedResource>();

  internal WmfObjectTable(bool enhanced) => this.isEnhanced = enhanced;

  internal IIndexedResource this[int index] => this.objects[index];

  internal void AddObject(IIndexedResource item)
  {
    int index;
    if (this.isEnhanced)
    {
      // While the table reports at most 19 live entries, the item takes the next counter value
      // with the sign bit set, written back to item.Version; counter 0 gives int.MinValue. After
      // that, the item's own Version is used as the key.
      if (this.objects.LiveCount() <= 19)
      {
        int next = this.nextIndex;
        this.nextIndex = next + 1;
        index = next;
        index |= int.MinValue;
        item.Version = index;
      }
      else
        index = item.Version;
    }
    else if (item == null)
    {
      // In classic mode a null placeholder takes the next counter value instead of searching for a
      // free slot.
      int next = this.nextIndex;
      this.nextIndex = next + 1;
      index = next;
    }
    else
      index = this.FindFreeSlot();
    this.objects[index] = item;
  }

  internal void DeleteObject(int index)
  {
    // Enhanced mode skips keys with the sign bit set and removes any other key. Classic mode keeps
    // the key but stores null, so FindFreeSlot can reuse that slot.
    if (this.isEnhanced)
    {
      if ((index & int.MinValue) == int.MinValue)
        return;
      this.objects.Remove(index);
    }
    else
      this.objects[index] = null;
  }

  private int FindFreeSlot()
  {
    // Scans keys from 0 up to the live count and returns the first null slot, throwing if a key is
    // missing. When there is no gap, it returns the live count as the new key.
    for (int index = 0; index < this.objects.LiveCount(); ++index)
    {
      if (!this.objects.ContainsKey(index))
        throw new InvalidOperationException("WMF Objects find slot error");
      if (this.objects[index] == null)
        return index;
    }
    return this.objects.LiveCount();
  }

  public void ReserveSlots(int actualAmount)
  {
    for (uint index = 0; index < actualAmount; ++index)
      this.AddObject(null);
  }

  private void AddBrush(ArgbColor3 color)
  {
    IIndexedResource item;
    if (!color.IsEmpty())
      item = new DefaultRecord(color);
    else
      item = new NullPolicy();
    this.AddObject(item);
  }

  private void AddPen(ArgbColor3 color)
  {
    RenderOptions5 pen = new RenderOptions5();
    if (color == ArgbColor3.Empty)
      pen.SetStyle(PenStyle.Null);
    else
      pen.SetColor(color);
    this.AddObject(pen);
  }

  private void AddFont(string faceName)
  {
    FontRecord item = new FontRecord(this.isEnhanced);
    item.SetFaceName(faceName);
    this.AddObject(item);
  }

  private void AddPalette()
  {
    IndexedItem item = new IndexedItem();
    this.AddObject(item);
  }

  /// <summary>
  /// Adds 20 stock objects in this order: six brushes, four pens, five fonts, an ItemTable2, two
  /// more fonts and two palettes.
  /// </summary>
  public void AddDefaultObjects()
  {
    this.AddBrush(ArgbColor3.White);
    this.AddBrush(new ArgbColor3(192, 192, 192));
    this.AddBrush(ArgbColor3.Gray);
    this.AddBrush(new ArgbColor3(64, 64, 64));
    this.AddBrush(ArgbColor3.Black);
    this.AddBrush(ArgbColor3.Empty);
    this.AddPen(ArgbColor3.White);
    this.AddPen(ArgbColor3.Black);
    this.AddPen(ArgbColor3.Empty);
    this.AddPen(ArgbColor3.Empty);
    this.AddFont("Microsoft Sans Serif");
    this.AddFont("Courier New");
    this.AddFont("Microsoft Sans Serif");
    this.AddFont("Tahoma");
    this.AddFont("Microsoft Sans Serif");
    this.AddObject(new ItemTable2());
    this.AddFont("Microsoft Sans Serif");
    this.AddFont("Microsoft Sans Serif");
    this.AddPalette();
    this.AddPalette();
  }
}
