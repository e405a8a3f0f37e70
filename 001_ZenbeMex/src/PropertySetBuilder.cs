/*
 * Produces a KeyedValueCollection from a stored property set plus values supplied per call. Bind
 * copies the stored entries, then adds three entries only where missing: a store item id when the
 * values contain one, a current UTC timestamp, and the raw part data bytes, so an entry already
 * present always wins.
 */
using System;
using System.Collections.Generic;

internal sealed class PropertySetBuilder : IPropertyBinder {
    private readonly IDictionary<ItemKey2, object> properties;

    public PropertySetBuilder() {
        properties = new Dictionary<ItemKey2, object>();
    }

    public PropertySetBuilder(KeyedValueCollection source) {
        if (source != null) properties = source.CloneEntries();
        else properties = new Dictionary<ItemKey2, object>();
    }

    protected IDictionary<ItemKey2, object> MergeProperties(IDictionary<NodeKey, object> values) {
        // Copying first keeps the stored dictionary unchanged, so each Bind starts from the same
        // base.
        Dictionary<ItemKey2, object> customStorage = new Dictionary<ItemKey2, object>(properties);

        AddMissingProperties(values, customStorage);

        return customStorage;
    }

    private void AddMissingProperties(IDictionary<NodeKey, object> values, IDictionary<ItemKey2, object> target) {
        if (!target.ContainsKey(PropertyIds.egmx) && values.TryGetValue(NodeKey.StoreItemId, out object customDocumentPartId))
        {
            KeyedValue storeItemIDProperty = new KeyedValue(PropertyIds.egmx, new ItemList7((DocumentHandleBase)(ItemKey2)customDocumentPartId));
            target[storeItemIDProperty.bqzz()] = storeItemIDProperty;
        }

        if (!target.ContainsKey(PropertyIds.egmz))
        {
            // Taken at Bind time, so two calls can yield different timestamps.
            KeyedValue itemProperties = new KeyedValue(PropertyIds.egmz, new ItemList7(new DateTimeData(DateTime.UtcNow)));
            target[itemProperties.bqzz()] = itemProperties;
        }

        if (!target.ContainsKey(PropertyIds.egmy))
        {
            // Unlike the item id, PartData is read without a presence check, and the object must
            // be a byte array.
            byte[] buffer = (byte[])values[NodeKey.PartData];
            KeyedValue rawPartData = new KeyedValue(PropertyIds.egmy, new ItemList7(new BinaryValue(buffer)));
            target[rawPartData.bqzz()] = rawPartData;
        }
    }

    public KeyedValueCollection Bind(IDictionary<NodeKey, object> values) {
        return new KeyedValueCollection(MergeProperties(values));
    }
}
