using System;
using System.Collections;
using System.IO;

/// <summary>
/// Holds records keyed by id alongside a list of ids in insertion order; the list fixes the order
/// used when writing.
/// </summary>
internal sealed class ItemIndex
{
    #region Data Members

    private readonly IDictionary entries;
    private readonly IList entryIds;

    #endregion

    #region Constructors & Destructors

    /// <summary>
    /// Takes ownership of the given map and list without copying them; AddEntry and RemoveEntry
    /// pass freshly built copies.
    /// </summary>
    private ItemIndex(IDictionary entryMap, IList idList)
    {
        entries = entryMap;
        entryIds = idList;
    }

    /// <summary>
    /// Creates a new object from the given <see cref="IEnumerable"/>.
    /// </summary>
    /// <param name="records">The records to index.</param>
    public ItemIndex(IEnumerable records)
    {
        entries = StreamUtil.CreateDictionary();
        entryIds = StreamUtil.CreateArrayList();

        IEnumerator enumerator = records.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object o = enumerator.Current;
            IndexedRecord record = o as IndexedRecord;
            // Every element must be an IndexedRecord, otherwise construction fails partway
            // through.
            if (record == null)
            {
                throw new WrapperException(StreamUtil.GetTypeName(o) + StringPool.Lookup(-188292265));
            }
            long key = record.GetKey().GetId();

            // A duplicate id makes IDictionary.Add throw, so ids are unique within the index.
            entries.Add(key, record);

            entryIds.Add(key);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the number of ids in this collection.
    /// </summary>
    public int GetIdCount()
        => entryIds.Count;

    /// <summary>
    /// Gets the number of entries in this collection.
    /// </summary>
    public int GetEntryCount()
        => entryIds.Count;

    /// <summary>
    /// Gets the enumerable for visiting the entries.
    /// </summary>
    public IEnumerable GetValues()
        => new EnumerableWrapper2(
            entries.Values);

    /// <summary>
    /// Returns an <see cref="IEnumerable"/> of <see cref="IndexedRecord"/> objects with
    /// given names.
    /// </summary>
    public IEnumerable FindByKeyword(string keyword)
        => FindByKeywordOptions(keyword, false, false);

    /// <summary>
    /// Returns an <see cref="IEnumerable"/> of <see cref="IndexedRecord"/> objects with
    /// given names.
    /// </summary>
    public IEnumerable FindByKeywordMatch(string keyword, bool partialMatch)
        => FindByKeywordOptions(keyword, partialMatch, false);

    /// <summary>
    /// Returns an <see cref="IEnumerable"/> of <see cref="IndexedRecord"/> objects with
    /// given names.
    /// </summary>
    public IEnumerable FindByKeywordOptions(string keyword, bool partialMatch, bool ignoreCase)
    {
        IList matches = StreamUtil.CreateArrayList();

        if (ignoreCase)
        {
            // Both the keyword and each name are lowercased, so the comparison ignores case on
            // both sides.
            keyword = StreamUtil.ToLowerCase(keyword);
        }

        IEnumerator recordEnumerator = GetValues().GetEnumerator();
        while (recordEnumerator.MoveNext())
        {
            IndexedRecord record = (IndexedRecord)recordEnumerator.Current;
            // A record is added once for every name that matches, so records with several matching
            // names appear more than once in the result.
            IEnumerator nameEnumerator = record.GetAssociatedNames().ToEnumerable().GetEnumerator();
            while (nameEnumerator.MoveNext())
            {
                string name = (string)nameEnumerator.Current;
                if (ignoreCase)
                {
                    name = StreamUtil.ToLowerCase(name);
                }

                if (partialMatch)
                {
                    // A partial match succeeds when the keyword occurs anywhere inside the name.
                    if (StreamUtil.IndexOf(name, keyword) > -1)
                    {
                        matches.Add(record);
                    }
                }
                else
                {
                    if (name.Equals(keyword))
                    {
                        matches.Add(record);
                    }
                }
            }
        }
        return new EnumerableWrapper2(matches);
    }

    /// <summary>
    /// Returns the first <see cref="EntryMatch"/> for the given id.
    /// If there is no such match then return <see langword="null"/>.
    /// </summary>
    public EntryMatch GetFirstMatch(long id)
    {
        EntryMatch match = null;

        IEnumerator recordEnumerator = GetValues().GetEnumerator();
        while (recordEnumerator.MoveNext())
        {
            // Returns the match from the first record that reports one, in dictionary order; a
            // later record with the same id is not consulted.
            EntryMatch candidate = ((IndexedRecord)recordEnumerator.Current).FindMatch(id);
            if (candidate != null)
            {
                match = candidate;
                break;
            }
        }
        if (match != null)
        {
            return match;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns an <see cref="IndexedRecord"/> object with the given id.
    /// If there is no such record then return <see langword="null"/>.
    /// </summary>
    public IndexedRecord GetEntryById(long id)
    {
        // Checks the direct id lookup first; only when that misses are the records scanned for one
        // that matches the id.
        object o = entries[id];

        if (o != null)
        {
            return (IndexedRecord)o;
        }

        IEnumerator recordEnumerator = GetValues().GetEnumerator();
        while (recordEnumerator.MoveNext())
        {
            IndexedRecord record = (IndexedRecord)recordEnumerator.Current;
            if (record.FindMatch(id) != null)
            {
                return record;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true if an entry with the given id exists.
    /// </summary>
    public bool ContainsId(long id)
        => GetFirstMatch(id) != null;

    /// <summary>
    /// Converts contents of this collection to a byte array.
    /// </summary>
    /// <returns>Byte array of this collection.</returns>
    public byte[] ToBytes()
    {
        MemoryStream ms = new MemoryStream();
        WriteTo(ms);
        return ms.ToArray();
    }

    /// <summary>
    /// Writes contents of this collection to the given stream.
    /// </summary>
    public void WriteTo(Stream stream)
    {
        PacketWriter writer = PacketWriter.Create(stream);

        // Records are written in insertion order so the output order stays stable.
        for (IEnumerator idEnumerator = entryIds.GetEnumerator(); idEnumerator.MoveNext();)
        {
            long id = (long)idEnumerator.Current;
            ((IndexedRecord)entries[id]).WriteTo(writer);
        }
    }

    /// <summary>
    /// Forms a new <see cref="ItemIndex"/> by adding a record to the given one.
    /// </summary>
    /// <param name="defCol1">The first collection.</param>
    /// <param name="record">The record to add.</param>
    /// <returns>Returns the new <see cref="ItemIndex"/>.</returns>
    public static ItemIndex AddEntry(ItemIndex defCol1, IndexedRecord record)
    {
        long id = record.GetKey().GetId();

        // A duplicate id is rejected before anything is copied, so the source index is left
        // unchanged.
        if (defCol1.entries.Contains(id))
        {
            throw new ArgumentException(StringPool.Lookup(-188292294));
        }

        // Works on copies, leaving the original index unchanged; both operations return a new
        // index.
        IDictionary newDict = StreamUtil.CopyToList(defCol1.entries);
        IList newKeyList = StreamUtil.CopyToList((ICollection)defCol1.entryIds);

        newDict[id] = record;
        newKeyList.Add(id);

        ItemIndex result = new ItemIndex(newDict, newKeyList);

        return result;
    }

    /// <summary>
    /// Forms a new <see cref="ItemIndex"/> by removing a record from the given one.
    /// </summary>
    /// <param name="defCol1">The collection.</param>
    /// <param name="record">The record to remove.</param>
    /// <returns>Returns the new <see cref="ItemIndex"/>.</returns>
    public static ItemIndex RemoveEntry(
        ItemIndex defCol1,
        IndexedRecord record)
    {
        long id = record.GetKey().GetId();
        // Removing an id that is not present throws instead of returning an unchanged copy.
        if (!defCol1.entries.Contains(id))
        {
            throw new ArgumentException(StringPool.Lookup(-188292151));
        }

        IDictionary newDict = StreamUtil.CopyToList(defCol1.entries);
        IList newKeyList = StreamUtil.CopyToList((ICollection)defCol1.entryIds);

        newDict.Remove(id);
        newKeyList.Remove(id);

        ItemIndex result = new ItemIndex(newDict, newKeyList);

        return result;
    }
    #endregion // end Methods
}
