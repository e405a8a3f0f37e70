/*
 * Declares an index that adds CellOwner values under an int index and looks up Inline2 results for
 * one owner or many. It also lists Paragraph4 entries by index or by a set of owners, and can
 * clear its styles.
 */
using System.Collections.Generic;

internal interface IStyleIndex
{
    void AddStyles(System.Collections.Generic.IEnumerable<CellOwner> owners, int index);
    System.Collections.Generic.IEnumerable<Inline2> FindStyles(CellOwner owner);
    System.Collections.Generic.IEnumerable<Inline2> FindStylesFor(System.Collections.Generic.IEnumerable<CellOwner> owners);
    /// <summary>
    /// Lookup by the same int passed to AddStyles is the only way listed to read entries back by
    /// position.
    /// </summary>
    System.Collections.Generic.IEnumerable<Paragraph4> GetEntriesAt(int index);
    System.Collections.Generic.IEnumerable<Paragraph4> CollectStyles(System.Collections.Generic.IEnumerable<CellOwner> owners);
    void ClearStyles();
}
