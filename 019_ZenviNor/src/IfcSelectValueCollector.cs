/*
 * Converts a select collection into one ItemCollections. It steps through every select member,
 * resolves each closed or open shell value through the shared TypeHandlerRegistry3 instance, and
 * appends the primary items of each resolved result into a single list.
 */
using System;
using System.Collections.Generic;

internal sealed class IfcSelectValueCollector : IEntityConverter2 {
    public ItemCollections Convert(IIfcCollectionOwner a) {
        // The owner must also implement IIfcSelectCollection; otherwise this cast throws
        // InvalidCastException.
        IIfcSelectCollection j = (IIfcSelectCollection)(object)a;
        System.Collections.Generic.List<IRelatedItems> b = new System.Collections.Generic.List<IRelatedItems>();
        using (System.Collections.Generic.IEnumerator<ZenviNor.FileFormats.Ifc.IIfcSelect> c = j.GetItems().GetEnumerator()) {
            while (c.MoveNext()) {
                ZenviNor.FileFormats.Ifc.IIfcSelect g = c.Current;
                ItemCollections i = null;
                // Select values that are neither closed nor open shells are skipped, so an empty
                // collection, or one with no shells, yields an empty ItemCollections.
                if (g.Value is ClosedShellItem) {
                    i = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)(ClosedShellItem)g.Value);
                } else if (g.Value is OpenShellItem) {
                    i = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)(OpenShellItem)g.Value);
                }
                // Shells for which the registry returns null add nothing.
                if (i != null) {
                    b.AddRange((System.Collections.Generic.IEnumerable<IRelatedItems>)i.GetPrimaryItems());
                }
            }
        }
        return new ItemCollections(b);
    }
}
