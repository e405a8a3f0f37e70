/*
 * Collects indexed entries in a sorted list keyed by each entry's own index and writes them as a
 * PDF dictionary holding a Nums array.
 */
using System;

internal sealed class NumberedEntryList : PdfIndirectObject
{
  private readonly SortedValueList<IndexedNode> _entries = new SortedValueList<IndexedNode>();
  private int _index;

  public NumberedEntryList(FormFieldContext context)
    : base(context)
  {
  }

  public void AddEntry(IndexedNode entry)
  {
    this._entries[entry.GetIndex()] = entry;
  }

  protected override void WriteBody(PdfWriter writer)
  {
    writer.caws("<</Nums [");
    // Entries are visited in the list's order, and cawu runs between entries but never after the
    // last, so three entries give two calls.
    for (int index = 0; index < this._entries.Count(); ++index)
    {
      this._entries.ValueAt(index).Visit(writer);
      if (index != this._entries.Count() - 1)
        writer.cawu();
    }
    writer.caws("]>>");
  }

  public int GetIndex()
  {
    int index = this._index;
    return index;
  }

  public void SetIndex(int value)
  {
    this._index = value;
  }
}
