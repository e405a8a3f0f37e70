/// <summary>
/// Builds the item arrays for one parsed entry whose object is a NamedChildren. The constructor
/// first reads layer items from a named section's array, resolving each key through the registry.
/// It then reads another named child's key and passes that key and the items to
/// LeafResolver.ResolveLeaves, whose result becomes the resource items. The order matters, because
/// ResolveLeaves reads the layer items that ReadLayerItems has just stored. ResolveParentLayer
/// resolves an optional named child to a parent entry.
/// </summary>
internal sealed class LayerTreeReader {
    private PendingEntry entry;
    private NamedChildren children;
    private ResourceRegistry registry;
    private ChannelInfo4[] layerItems;
    private PsdLayerLoader[] resourceItems;
    public LayerTreeReader(PendingEntry entry, ResourceRegistry registry) {
        this.entry = entry;
        this.children = this.entry.GetParsedObject() as NamedChildren;
        this.registry = registry;
        this.ReadLayerItems();
        // This named child must be present as an IndexPairKey, since its key is read with no null
        // check.
        string key = ((this.children.GetChild(StringTable.DecodeString(2109498588)) as IndexPairKey).ToKey());
        this.Assign(LeafResolver.ResolveLeaves(this.registry, key, this.GetLayerItems()));
    }
    public ChannelInfo4[] GetLayerItems() {
        return this.layerItems;
    }
    /// <summary>
    /// The two private Assign overloads differ only in array type, which decides the field each one
    /// sets.
    /// </summary>
    private void Assign(ChannelInfo4[] items) {
        this.layerItems = items;
    }
    public PsdLayerLoader[] GetResourceItems() {
        return this.resourceItems;
    }
    private void Assign(PsdLayerLoader[] items) {
        this.resourceItems = items;
    }
    /// <summary>
    /// Returns null when the named child is missing; otherwise it resolves that key through the
    /// registry.
    /// </summary>
    public PendingEntry ResolveParentLayer() {
        if (this.children.ContainsName(StringTable.DecodeString(2109498568))) {
            IndexPairKey key = this.children.GetChild(StringTable.DecodeString(2109498568)) as IndexPairKey;
            PendingEntry parent = this.registry.Resolve(key.ToKey());
            return parent;
        }
        return null;
    }
    private void ReadLayerItems() {
        int index;
        ArrayObject array;
        NamedChildren section = (this.children.GetChild(StringTable.DecodeString(2109498619)) as NamedChildren);
        // A missing section returns early and leaves layerItems unset, while a section without its
        // array throws AiParseException.
        if (section == null) {
            return;
        }
        array = section.GetChild(StringTable.DecodeString(2109498606)) as ArrayObject;
        if (array == null) {
            throw new AiParseException(StringTable.DecodeString(2109498389));
        }
        this.Assign(new ChannelInfo4[array.aifi().Length]);
        IndexPairKey key;
        ChannelInfo4 item;
        // Items whose key is not in the listed keys get wtk(true); for example, array keys A, B
        // and C with listed keys A and C flag only B.
        System.Collections.Generic.List<string> listedKeys = this.CollectKeys(section);
        for (index = 0; index < array.aifi().Length; index++) {
            key = array.aifi()[index] as IndexPairKey;
            PendingEntry resolved = this.registry.Resolve(key.ToKey());
            item = new ChannelInfo4(resolved, this.registry);
            if (listedKeys.IndexOf(key.ToKey()) == -1) {
                item.wtk(true);
            }
            this.GetLayerItems()[index] = item;
        }
    }
    /// <summary>
    /// The sub-group is required and throws when absent, but its array is optional; an empty result
    /// means every item gets flagged.
    /// </summary>
    private System.Collections.Generic.List<string> CollectKeys(NamedChildren section) {
        System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
        NamedChildren group = (section.GetChild(StringTable.DecodeString(2109498448)) as NamedChildren);
        if (group == null) {
            throw new AiParseException(StringTable.DecodeString(2109498456));
        }
        ArrayObject array = (group.GetChild(StringTable.DecodeString(2109504409)) as ArrayObject);
        if (array != null) {
            for (int index = 0; index < array.aifi().Length; index++) {
                IndexPairKey key = (array.aifi()[index] as IndexPairKey);
                keys.Add(key.ToKey());
            }
        }
        return keys;
    }
}
