/*
 * A string-keyed dictionary of ChannelState values held by its non-generic base class, plus a
 * TableState that travels with it. Typed add, remove, lookup and indexer calls all act on the one
 * dictionary passed to the base constructor. Clone copies every entry into a new instance and
 * clones the TableState, so that state is not shared between copies.
 */
using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed class PropertyDictionary2 : SelneNo.NonGenericDictionary, ICloneable
{
    readonly Dictionary<string, ChannelState> _dictionary;

    internal List<string> OrderedKeys;
    private TableState _extraData;

    public PropertyDictionary2()
        : base(new Dictionary<string, ChannelState>())
    {
        // Reads back the object the base exposes through Dictionary and casts it, so the typed
        // members below act on that same store; the cast throws if it is not a Dictionary<string,
        // ChannelState>.
        this._dictionary = (Dictionary<string, ChannelState>)((object)this.Dictionary);
        this._extraData = new TableState();
    }

    internal static string DefaultValueOne = StringDecoder.DecodeString(312960344);
    internal static string DefaultValueTwo = StringDecoder.DecodeString(312961098);

    public TableState GetExtraData()
    {
        return _extraData;
    }

    public void SetExtraData(TableState extraData)
    {
        _extraData = extraData;
    }

    public ICollection<string> GetKeys()
    {
        // Returns a live view of the keys, so it reflects later adds and removes.
        return this._dictionary.Keys;
    }

    public ICollection<ChannelState> GetValues()
    {
        return this._dictionary.Values;
    }

    [System.Runtime.CompilerServices.IndexerName("cyon")]
    public ChannelState this[string key]
    {
        get
        {
            return this._dictionary[key];
        }
        set
        {
            // Setting adds the key or replaces its value, while getting a missing key throws
            // KeyNotFoundException.
            this._dictionary[key] = value;
        }
    }

    public void AddEntry(string key, ChannelState value)
    {
        // Throws ArgumentException when the key already exists, unlike the indexer setter.
        this._dictionary.Add(key, value);
    }

    public bool ContainsEntry(string key)
    {
        return this._dictionary.ContainsKey(key);
    }

    public bool RemoveEntry(string key)
    {
        return this._dictionary.Remove(key);
    }

    public bool TryGetEntry(string key, out ChannelState value)
    {
        return this._dictionary.TryGetValue(key, out value);
    }

    /// <summary>
    /// Each value is added as it is, not cloned, while the extra data gets its own Clone.
    /// </summary>
    public object Clone()
    {
        PropertyDictionary2 propertyDictionary = new PropertyDictionary2();
        foreach (string textKey in this._dictionary.Keys)
        {
            propertyDictionary.AddEntry(textKey, this._dictionary[textKey]);
        }

        propertyDictionary.SetExtraData((TableState)this._extraData.Clone());
        return propertyDictionary;
    }
}
