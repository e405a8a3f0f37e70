/*
 * Keeps entries keyed by AlgorithmIdentifier2 in a dictionary, with a parallel list recording
 * insertion order for Snapshot. SetEntry adds a new key; for an existing key it merges the old and
 * new encodings, but only for the four keys in mergeableKeys, and throws for any other. AddEntry
 * rejects every duplicate, UpdateEntry replaces only existing keys, and RemoveEntry and Clear
 * change both collections together.
 */
using System;
using System.Collections.Generic;

internal sealed class EntryMap
{
    public EntryMap()
    {
    }

    /// <summary>
    /// Only these keys may receive a second SetEntry; MergeEntry throws for any other key that is
    /// already present.
    /// </summary>
    private static readonly HashSet<AlgorithmIdentifier2> mergeableKeys =
        new HashSet<AlgorithmIdentifier2>
        {
            AnchorInfo.FsTitle,
            AnchorInfo.FsText,
            AnchorInfo.SignaturesComment,
            AnchorInfo.EncryptionComment
        };

    private Dictionary<AlgorithmIdentifier2, EntryValue> entries =
        new Dictionary<AlgorithmIdentifier2, EntryValue>();

    /// <summary>
    /// Holds keys in insertion order, which the dictionary does not guarantee. Append and
    /// RemoveEntry update it together with entries, so both always hold the same keys.
    /// </summary>
    private List<AlgorithmIdentifier2> keys = new List<AlgorithmIdentifier2>();

    public void SetEntry(AlgorithmIdentifier2 key, bool isEnabled, EncodableProvider value)
    {
        SetEntry(key, isEnabled, value.ToEncodable());
    }

    public void SetEntry(AlgorithmIdentifier2 key, bool isEnabled, Asn1Encodable value)
    {
        if (entries.TryGetValue(key, out EntryValue existing))
        {
            // The encodable is turned into bytes first, because MergeEntry works only on raw
            // encodings.
            MergeEntry(existing, key, isEnabled, value.GetEncoded(StringTable.GetString(1246006018)));
        }
        else
        {
            Append(key, new EntryValue(isEnabled, new ByteSourceBase(value)));
        }
    }

    public void SetEntry(AlgorithmIdentifier2 key, bool isEnabled, byte[] value)
    {
        if (entries.TryGetValue(key, out EntryValue existing))
        {
            MergeEntry(existing, key, isEnabled, value);
        }
        else
        {
            Append(key, new EntryValue(isEnabled, ByteSourceBase.FromBytes(value)));
        }
    }

    /// <summary>
    /// Adds a new entry with the specified key. Throws an exception if the key is already present.
    /// </summary>
    public void AddEntry(AlgorithmIdentifier2 key, EntryValue value)
    {
        if (HasEntry(key))
        {
            throw new ArgumentException(StringTable.GetString(1246086822) + key + StringTable.GetString(1246086805));
        }

        Append(key, value);
    }

    public void AddPair(EntryPair pair)
    {
        AddEntry(pair.GetKey(), pair.GetValue());
    }

    public void SetAll(AnchorInfo source)
    {
        foreach (AlgorithmIdentifier2 key in source.GetKeys())
        {
            EntryValue value = source.GetValue(key);
            // Routing through SetEntry means a key already present here is merged if it is
            // mergeable, and throws otherwise.
            SetEntry(key, value.Enabled, value.GetConverter().ToBytes());
        }
    }

    public AnchorInfo Snapshot()
    {
        return new AnchorInfo(this.keys, this.entries);
    }

    /// <summary>
    /// Determines if the collection contains an entry with the specified key.
    /// </summary>
    public bool HasEntry(AlgorithmIdentifier2 key)
    {
        return entries.ContainsKey(key);
    }

    public bool IsEmpty()
    {
        // Checking the list is equivalent to checking the dictionary, since both hold the same
        // keys.
        return keys.Count < 1;
    }

    /// <summary>
    /// Removes the entry with the specified key from the collection.
    /// </summary>
    public void RemoveEntry(AlgorithmIdentifier2 key)
    {
        if (!HasEntry(key))
        {
            throw new InvalidOperationException(
                StringTable.GetString(1246086822) + key + StringTable.GetString(1246086776));
        }

        keys.Remove(key);
        entries.Remove(key);
    }

    public void UpdateEntry(AlgorithmIdentifier2 key, bool isEnabled, EncodableProvider value)
    {
        UpdateEntry(key, isEnabled, value.ToEncodable());
    }

    public void UpdateEntry(AlgorithmIdentifier2 key, bool isEnabled, Asn1Encodable value)
    {
        UpdateEntry(key, new EntryValue(isEnabled, new ByteSourceBase(value)));
    }

    public void UpdateEntry(AlgorithmIdentifier2 key, bool isEnabled, byte[] value)
    {
        UpdateEntry(key, new EntryValue(isEnabled, ByteSourceBase.FromBytes(value)));
    }

    /// <summary>
    /// Replaces the existing entry. Throws an exception if no entry is replaced.
    /// </summary>
    public void UpdateEntry(AlgorithmIdentifier2 key, EntryValue value)
    {
        if (!HasEntry(key))
        {
            throw new InvalidOperationException(StringTable.GetString(1246086822) + key +
                                                StringTable.GetString(1246086776));
        }

        // Only the dictionary value changes, so the key keeps its place in the insertion order.
        entries[key] = value;
    }

    public void UpdatePair(EntryPair pair)
    {
        UpdateEntry(pair.GetKey(), pair.GetValue());
    }

    /// <summary>
    /// Removes all entries from the collection.
    /// </summary>
    public void Clear()
    {
        entries = new Dictionary<AlgorithmIdentifier2, EntryValue>();
        keys = new List<AlgorithmIdentifier2>();
    }

    private void Append(AlgorithmIdentifier2 key, EntryValue value)
    {
        this.keys.Add(key);
        this.entries.Add(key, value);
    }

    private void MergeEntry(EntryValue existing, AlgorithmIdentifier2 key, bool isEnabled, byte[] data)
    {
        // A duplicate key outside mergeableKeys throws with the same message parts as AddEntry's
        // duplicate error.
        if (!mergeableKeys.Contains(key))
        {
            throw new ArgumentException(
                StringTable.GetString(1246086822) + key + StringTable.GetString(1246086805));
        }

        // Both the stored bytes and the new bytes are parsed as sequences. The two are then passed
        // together to DerSequence.Create, and the result replaces the stored value.
        Asn1Sequence existingSequence = Asn1Sequence.FromObject((object)existing.GetConverter().ToBytes());
        Asn1Sequence addedSequence = Asn1Sequence.FromObject((object)data);
        DerSequence merged = DerSequence.Create(new Asn1Sequence[] { existingSequence, addedSequence });
        // The merged entry is enabled if either side was enabled; for example, a stored false
        // combined with a new true gives true.
        entries[key] = new EntryValue(existing.IsEnabled() | isEnabled, new ByteSourceBase(merged));
    }
}
