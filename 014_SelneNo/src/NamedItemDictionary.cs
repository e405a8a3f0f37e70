/*
 * Wraps a string-keyed dictionary of BoundPropertyHost items, shared with the NonGenericDictionary
 * base, together with a TableState metadata object, and supports cloning both.
 */
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class NamedItemDictionary : NonGenericDictionary, System.ICloneable
{
    private readonly Dictionary<string, BoundPropertyHost> items;
    private TableState metadata;

    public NamedItemDictionary() : base(new Dictionary<string, BoundPropertyHost>())
    {
        // The base exposes the dictionary untyped, so the cast keeps a typed reference for the
        // members below.
        this.items = (Dictionary<string, BoundPropertyHost>)Dictionary;
        this.metadata = new TableState();
    }

    public ICollection<string> GetKeys()
    {
        NamedItemDictionary self = this;
        return self.items.Keys;
    }

    public ICollection<BoundPropertyHost> GetValues()
    {
        NamedItemDictionary self = this;
        return self.items.Values;
    }

    [System.Runtime.CompilerServices.IndexerName("Entry")]
    public BoundPropertyHost this[string key]
    {
        get
        {
            NamedItemDictionary self = this;
            // Reading a missing key throws KeyNotFoundException. Assigning adds or replaces,
            // unlike AddItem, which throws ArgumentException on a duplicate key.
            return self.items[key];
        }
        set
        {
            NamedItemDictionary self = this;
            self.items[key] = value;
        }
    }

    public TableState GetMetadata()
    {
        NamedItemDictionary self = this;
        return self.metadata;
    }

    public void SetMetadata(TableState value)
    {
        metadata = value;
    }

    public void AddItem(string key, BoundPropertyHost item)
    {
        var self = this;
        self.items.Add(key, item);
    }

    public bool HasKey(string key)
    {
        var self = this;
        return self.items.ContainsKey(key);
    }

    public bool RemoveKey(string key)
    {
        var self = this;
        return self.items.Remove(key);
    }

    public bool TryGetItem(string key, out BoundPropertyHost item)
    {
        var self = this;
        return self.items.TryGetValue(key, out item);
    }

    /// <summary>
    /// The copy gets new key entries but the same BoundPropertyHost instances, while the metadata
    /// is cloned through TableState.Clone. The copy's AddItem calls cannot collide because the
    /// source keys are already unique.
    /// </summary>
    public object Clone()
    {
        var copy = new NamedItemDictionary();
        foreach (var text in items.Keys)
        {
            copy.AddItem(text, items[text]);
        }
        copy.SetMetadata((TableState)metadata.Clone());
        return copy;
    }
}
