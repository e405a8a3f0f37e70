/*
 * Holds tagged items in one dictionary keyed by each item's 16-bit id, and records with each item
 * the section number it was stored under. Each typed setter builds a new item of the matching tag
 * class, puts the value in it, and passes it to StoredItemEntry.Store, which replaces any earlier
 * item with the same id. Typed getters go through GetItem and return a default or null when the id
 * is missing, the item has another type, or its array is empty. GetItemsByKind filters on the
 * section number, with -1 meaning every section.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Container of properties.
/// </summary>
[ArrayLayout(ClassKind.Standard)]
internal class ProtectedItemStore
{
    // Stores metadata.
    [Length]
    private Dictionary<ushort, StoredItemEntry> items = new Dictionary<ushort, StoredItemEntry>();

    [ConstructorMarker]
    public ProtectedItemStore()
    {
    }

    /// <summary>
    /// Checks if metadata with id is exist.
    /// </summary>
    /// <param name="id">Metadata identifier.</param>
    /// <returns></returns>
    protected Boolean HasKey(System.UInt16 id)
    {
        return items.ContainsKey(id);
    }

    /// <summary>
    /// Removes metadata for specified id.
    /// </summary>
    /// <param name="id">Metadata identifier.</param>
    protected void RemoveKey(System.UInt16 id)
    {
        // Removing an id that is not present leaves the dictionary unchanged.
        if (items.ContainsKey(id))
        {
            items.Remove(id);
        }
    }

    /// <summary>
    /// Gets the properties of a section.
    /// </summary>
    /// <param name="sectionId">id of requared section (if -1, all properties are returned).</param>
    /// <returns>Return ArrayOfProperties</returns>
    protected Chunk[] GetItemsByKind(System.Int32 sectionId)
    {
        // The result follows the dictionary's enumeration of its values, not the order of the ids.
        List<Chunk> result = new List<Chunk>();

        foreach (StoredItemEntry entry in items.Values)
        {
            // -1 selects every item. Any other number keeps only the items whose recorded section
            // equals it.
            if ((sectionId == -1) || (entry.Kind == sectionId))
            {
                result.Add(entry.Item);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Attach an ArrayOfProperty to object.
    /// </summary>
    /// <param name="sectionId">id of requared section (if -1, the array is attached to it's own section).</param>
    /// <param name="properties">ArrayOf properties.</param>
    protected void SetItemsByKind(System.Int32 sectionId, Chunk[] properties)
    {
        // With -1 the whole store is replaced. Existing items are cleared first, so each new item
        // takes its section from the yS.d() defaults, or 0. A later duplicate id in the same array
        // takes the section of the earlier one. With any other section the items are merged in and
        // overwrite entries with the same id.
        if (sectionId == -1)
        {
            items.Clear();
        }

        // A null array with -1 just empties the store.
        if (properties != null)
        {
            foreach (Chunk property in properties)
            {
                StoredItemEntry.Store(items, property, sectionId);
            }
        }
    }

    protected System.UInt32 GetUInt(System.UInt16 id, System.UInt32 defaultValue)
    {
        System.UInt32 result = defaultValue;
        LongArrayTag tag = GetItem(id) as LongArrayTag;
        // Only the first value is read. A missing id, an item that is not a LongArrayTag, or an
        // empty array all give defaultValue.
        if (tag != null && tag.Values.Length > 0)
        {
            result = tag.Values[0];
        }
        return result;
    }

    protected void SetUInt(System.UInt16 id, System.UInt32 value, System.Int32 sectionId)
    {
        // A set always replaces the whole item, so any values stored after the first are lost.
        LongArrayTag tag = new LongArrayTag(id);
        tag.Values = new System.UInt32[] { value };
        StoredItemEntry.Store(items, tag, sectionId);
    }

    protected System.Byte[] GetByteArray(System.UInt16 id)
    {
        System.Byte[] result = null;

        Chunk property = GetItem(id);
        // Only an Ll item, or one derived from it, yields bytes; otherwise the result is null.
        if (property is Ll)
        {
            result = (property as Ll).d;
        }

        return result;
    }

    protected void SetByteArray(System.UInt16 id, System.Byte[] value, System.Int32 sectionId)
    {
        Ll tag = new Ll(id);
        tag.d = value;
        StoredItemEntry.Store(items, tag, sectionId);
    }

    protected Rational GetStructValue(System.UInt16 id)
    {
        Rational result = null;
        Sl tag = GetItem(id) as Sl;
        if (tag != null && tag.t_.Length > 0)
        {
            result = tag.t_[0];
        }
        return result;
    }

    protected void SetStructValue(System.UInt16 id, Rational value, System.Int32 sectionId)
    {
        Sl tag = new Sl(id);
        tag.t_ = new Rational[] { value };
        StoredItemEntry.Store(items, tag, sectionId);
    }

    /// <summary>
    /// GetObjectArray and GetObjectValue read the same zl item, so SetObjectArray and
    /// SetObjectValue overwrite each other's data for the same id.
    /// </summary>
    protected UIntPair2[] GetObjectArray(System.UInt16 id)
    {
        UIntPair2[] result = null;
        Chunk property = GetItem(id);
        if (property is zl)
        {
            result = (property as zl).bx_;
        }
        return result;
    }

    protected void SetObjectArray(System.UInt16 id, UIntPair2[] value, System.Int32 sectionId)
    {
        zl tag = new zl(id);
        tag.bx_ = value;
        StoredItemEntry.Store(items, tag, sectionId);
    }

    protected UIntPair2 GetObjectValue(System.UInt16 id)
    {
        UIntPair2 result = null;
        zl tag = GetItem(id) as zl;
        if (tag != null && tag.bx_.Length > 0)
        {
            result = tag.bx_[0];
        }
        return result;
    }

    protected void SetObjectValue(System.UInt16 id, UIntPair2 value, System.Int32 sectionId)
    {
        zl tag = new zl(id);
        tag.bx_ = new UIntPair2[] { value };
        StoredItemEntry.Store(items, tag, sectionId);
    }

    protected System.String GetString(System.UInt16 id)
    {
        System.String result = null;
        // An Al item that holds a null string also returns null, so the caller cannot tell it
        // apart from a missing id.
        Al tag = GetItem(id) as Al;
        if (tag != null)
        {
            result = tag.a_;
        }
        return result;
    }

    protected void SetString(System.UInt16 id, System.String value, System.Int32 sectionId)
    {
        Al tag = new Al(id);
        tag.a_ = value;
        StoredItemEntry.Store(items, tag, sectionId);
    }

    protected System.Byte[] GetBlob(System.UInt16 id)
    {
        System.Byte[] result = null;
        El tag = GetItem(id) as El;
        if (tag != null)
        {
            result = tag.d;
        }
        return result;
    }

    protected void SetBlob(System.UInt16 id, System.Byte[] value, System.Int32 sectionId)
    {
        El tag = new El(id);
        tag.d = value;
        StoredItemEntry.Store(items, tag, sectionId);
    }

    /// <summary>
    /// For example, with no item stored for id and a defaultValue of 7, the result is 7.
    /// </summary>
    protected System.UInt16 GetUShort(System.UInt16 id, System.UInt16 defaultValue)
    {
        System.UInt16 result = defaultValue;
        ShortEntry tag = GetItem(id) as ShortEntry;
        if (tag != null && tag.d.Length > 0)
        {
            result = tag.d[0];
        }
        return result;
    }

    protected void SetUShort(System.UInt16 id, System.UInt16 value, System.Int32 sectionId)
    {
        ShortEntry tag = new ShortEntry(id);
        tag.d = new System.UInt16[] { value };
        StoredItemEntry.Store(items, tag, sectionId);
    }

    /// <summary>
    /// Returns the whole array of a ShortEntry, while GetUShort returns only its first element.
    /// Both read the same item, so SetUShort and SetUShortArray overwrite each other.
    /// </summary>
    protected System.UInt16[] GetUShortArray(System.UInt16 id)
    {
        System.UInt16[] result = null;
        Chunk property = GetItem(id);
        if (property is ShortEntry)
        {
            result = (property as ShortEntry).d;
        }
        return result;
    }

    protected void SetUShortArray(System.UInt16 id, System.UInt16[] value, System.Int32 sectionId)
    {
        ShortEntry tag = new ShortEntry(id);
        tag.d = value;
        StoredItemEntry.Store(items, tag, sectionId);
    }

    /// <summary>
    /// Every typed getter looks items up through this method. An unknown id gives null instead of
    /// throwing.
    /// </summary>
    protected Chunk GetItem(System.UInt16 id)
    {
        Chunk result = null;
        if (items.ContainsKey(id))
        {
            result = items[id].Item;
        }
        return result;
    }

    /// <summary>
    /// Stores an item that is already built, with no type-specific wrapping. With sectionId -1, an
    /// id that is already present keeps its existing section.
    /// </summary>
    protected void StoreItem(Chunk property, Int32 sectionId)
    {
        StoredItemEntry.Store(items, property, sectionId);
    }

    /// <summary>
    /// class InternalData
    /// </summary>
    [ArrayLayout(ClassKind.Standard)]
    private sealed class StoredItemEntry
    {
        //---------------------------------------------------------------------
        // private fields
        //---------------------------------------------------------------------
        private Int32 kind;		// savedSectionId
        private Chunk item;	// property setting

        [ConstructorMarker]
        public StoredItemEntry()
        {
        }

        //---------------------------------------------------------------------
        // public properties
        //---------------------------------------------------------------------
        [Length]
        public Int32 Kind { get { return kind; } private set { kind = value; } }
        [Length]
        public Chunk Item { get { return item; } private set { item = value; } }

        //---------------------------------------------------------------------
        // public functions
        //---------------------------------------------------------------------
        public Object GetValueObject()
        {
            // A null Item gives null instead of calling IliFd.
            Object result = null;
            if (Item != null)
                result = Item.IliFd();
            return result;
        }

        public static void Store(Dictionary<ushort, StoredItemEntry> entries, Chunk property, Int32 sectionId)
        {
            if (property == null)
            {
                throw new ArgumentNullException(ResourceCache.Lookup(596825038));
            }

            // The dictionary key is read from the item's own h_, not passed in separately.
            UInt16 key = property.h_;

            // For -1 the section is chosen in this order: the section of an existing entry with
            // the same id, then the default from yS.d(), then 0. For example, an id found in
            // neither place gets section 0.
            if (sectionId == -1)
            {
                StoredItemEntry previous;
                if (entries.TryGetValue(key, out previous))
                {
                    // Use previous SectionId if exists.
                    sectionId = previous.Kind;
                }
                else
                {
                    int defaultSectionId;
                    if (yS.d().TryGetValue(key, out defaultSectionId))
                    {
                        // Use property default SectionId.
                        sectionId = defaultSectionId;
                    }
                    else
                    {
                        sectionId = 0;
                    }
                }
            }

            // A new entry is created even when the id already exists, so the old item and its
            // section are dropped.
            entries[property.h_] = new StoredItemEntry()
            {
                Item = property,
                Kind = sectionId
            };
        }

        public override String ToString()
        {
            // Returns null unless IliFd returns a String, because 'as' gives null for any other
            // type.
            return GetValueObject() as String;
        }
    }
}
