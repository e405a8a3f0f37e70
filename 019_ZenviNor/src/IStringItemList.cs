/*
 * List of IPropertyHandler items with a dirty flag, a key array, a Pop, and Attach overloads for
 * an ArchiveWriter2 or an IWritableSource.
 */
using System.Collections;
using System.Collections.Generic;

interface IStringItemList : System.Collections.Generic.IList<IPropertyHandler>, System.Collections.Generic.ICollection<IPropertyHandler>,
    System.Collections.Generic.IEnumerable<IPropertyHandler>, System.Collections.IEnumerable
{
    bool IsDirty();

    string[] GetKeys();

    void Attach(ArchiveWriter2 item);

    IPropertyHandler Pop();

    void Attach(IWritableSource item);
}
