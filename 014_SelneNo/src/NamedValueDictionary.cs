/*
 * Wraps a string-keyed Dictionary of CadEntityRecord2 values held by NonGenericDictionary, and
 * adds a CadBlockRecord of options plus a Clone that copies both.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class NamedValueDictionary : NonGenericDictionary, ICloneable
{
    private readonly Dictionary<string, CadEntityRecord2> m_Storage;

    internal List<string> KeyList = null;

    private CadBlockRecord m_options;

    public NamedValueDictionary() : base(new Dictionary<string, CadEntityRecord2>())
    {
        // The base's Dictionary property must return a Dictionary<string, CadEntityRecord2>, or
        // this cast throws; every typed member below works on that one instance.
        m_Storage = (Dictionary<string, CadEntityRecord2>)(object)Dictionary;
        m_options = new CadBlockRecord();
    }

    internal static string LabelOne = StringTable.GetString(1522678522);
    internal static string LabelTwo = StringTable.GetString(1522675976);

    public CadBlockRecord GetOptions()
    {
        return m_options;
    }

    public void SetOptions(CadBlockRecord options)
    {
        m_options = options;
    }

    public ICollection<string> GetKeys()
    {
        return m_Storage.Keys;
    }

    public ICollection<CadEntityRecord2> GetValues()
    {
        return m_Storage.Values;
    }

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public CadEntityRecord2 this[string key]
    {
        get
        {
            // A missing key throws KeyNotFoundException on get. Set adds or overwrites, unlike
            // AddEntry, which throws on a duplicate key.
            return m_Storage[key];
        }
        set { m_Storage[key] = value; }
    }

    public void AddEntry(string key, CadEntityRecord2 value)
    {
        m_Storage.Add(key, value);
    }

    public bool ContainsEntry(string key)
    {
        return m_Storage.ContainsKey(key);
    }

    public bool RemoveEntry(string key)
    {
        return m_Storage.Remove(key);
    }

    public bool TryGetEntry(string key, out CadEntityRecord2 value)
    {
        return m_Storage.TryGetValue(key, out value);
    }

    /// <summary>
    /// Entries are copied by reference, so both dictionaries share the same CadEntityRecord2
    /// objects, while the options are cloned; null options make Clone throw.
    /// </summary>
    public object Clone()
    {
        NamedValueDictionary o = new NamedValueDictionary();
        foreach (string key in m_Storage.Keys)
        {
            o.AddEntry(key, m_Storage[key]);
        }

        o.SetOptions((CadBlockRecord)m_options.Clone());
        return o;
    }
}
