/*
 * Declares a resettable list that takes single EntryInput entries or batches of three element
 * types, and exposes its contents through four differently typed views.
 */
using System.Collections.Generic;

internal interface IEntryList
{
    void Reset();
    void AddEntry(EntryInput entry);
    System.Collections.Generic.IReadOnlyCollection<ComplexContainer> GetEntryItems();
    ArraySpan<EntryNodeValue> GetEntryNodes();
    System.Collections.Generic.IEnumerable<FloatingObject> GetItems();
    System.Collections.Generic.IEnumerable<PositionedShape> GetRecords();
    /// <summary>
    /// The three AddEntryItems overloads differ only in element type, and the compiler picks one
    /// from the argument's static type, so a sequence whose element type matches none of them will
    /// not compile.
    /// </summary>
    void AddEntryItems(System.Collections.Generic.IEnumerable<FloatingObject> items);
    void AddEntryItems(System.Collections.Generic.IEnumerable<CellOwner> items);
    void AddEntryItems(System.Collections.Generic.IEnumerable<ComplexContainer> items);
}
