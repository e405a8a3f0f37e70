internal sealed partial class ItemCollection {
    private readonly System.Collections.Generic.List<ImageView> views;

    private readonly System.Collections.Generic.Dictionary<Border2, System.Int32> borderIndices;

    private readonly DocumentLoader loader;

    private int nextIndex;

    /// <summary>
    /// Stays 0 unless frame items are found, in which case it is read from the items under a key
    /// with -1 as the default.
    /// </summary>
    private int frameIndex;

    internal ItemCollection(DocumentNode node,DocumentLoader loader) {
        this.loader = loader;
        views = new System.Collections.Generic.List<ImageView>();
        borderIndices = new System.Collections.Generic.Dictionary<Border2, System.Int32>();
        nextIndex = 0;
        NamedItemCollection items = (NamedItemCollection)(node.djvs());
        // When frame items are present, the three frame-related entries are removed before amwh
        // receives the items. Otherwise the items are passed unchanged.
        if (HasFrameItems(items)) {
            frameIndex = items.bcix(StringTable2.Lookup(-2076729601), -1);
            NamedItemCollection remaining = WithoutFrameItems(items);
            amwh(node, remaining);
        }
        else {
            amwh(node, items);
        }
    }

    internal int GetCount() {
        return views.Count;
    }

    internal ImageView this[int index] {
        get {
            // Only the upper bound is checked here. A negative index reaches the List indexer,
            // which throws ArgumentOutOfRangeException itself.
            if (index >= GetCount()) {
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077004059));
            }
            return views[index];
        }
    }

    private static bool HasFrameItems(NamedItemCollection items) {
        // True either when the descriptor entry holds a particular value, or when both a
        // FrameMarker entry and a CollectionProvider entry are present with those types.
        if (items.TryGetItem(StringTable2.Lookup(-2076934694), out Descriptor descriptor) &&
 descriptor.ctfy() == StringTable2.Lookup(-2076782105)) {
            return true;
        }
        return items.TryGetItem(StringTable2.Lookup(-2076729601), out FrameMarker marker) && items.TryGetItem(StringTable2.Lookup(-2077004780), out CollectionProvider provider);
    }

    private NamedItemCollection WithoutFrameItems(NamedItemCollection items) {
        // Copies every entry except the three frame-related keys into a new collection that uses
        // the same loader.
        System.Collections.Generic.Dictionary<string, BitmapSourceBase> remaining = new System.Collections.Generic.Dictionary<string, BitmapSourceBase>();
        foreach(System.Collections.Generic.KeyValuePair<string, BitmapSourceBase> item in items.Items()) {
            if (!item.Key.Equals(StringTable2.Lookup(-2076934694)) &&
 !item.Key.Equals(StringTable2.Lookup(-2077004780)) &&
 !item.Key.Equals(StringTable2.Lookup(-2076729601))) {
                remaining.Add(item.Key, item.Value);
            }
        }
        return new NamedItemCollection(loader, remaining);
    }
}
