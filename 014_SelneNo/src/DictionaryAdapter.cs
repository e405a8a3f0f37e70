/*
 * Exposes one wrapped dictionary, either non-generic or generic, through IDictionary<T0, T1>, the
 * non-generic IDictionary and IMapView. Each constructor fills exactly one of the two target
 * fields. Most members test the non-generic field first and forward to whichever one is set,
 * casting keys and values between object and T0/T1, so mismatched types fail at the cast. A
 * generic target enumerated through IDictionary goes through the nested DictionaryEntryEnumerator,
 * which turns each KeyValuePair into a DictionaryEntry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class DictionaryAdapter<T0, T1> : IDictionary<T0, T1>, IMapView, IDictionary
{
    /// <summary>
    /// Non-generic target, set only by the first constructor; when it is non-null, the generic
    /// field stays null.
    /// </summary>
    private readonly IDictionary dictionary;

    /// <summary>
    /// Generic target, set only by the second constructor; GetGenericMap returns it unchanged.
    /// </summary>
    private readonly IDictionary<T0, T1> genericDictionary;

    /// <summary>
    /// Lock object for ICollection.SyncRoot, created on first request rather than taken from the
    /// wrapped dictionary.
    /// </summary>
    private object syncRoot;

    public DictionaryAdapter(IDictionary source)
    {
        ArgumentGuard.RequireNotNull(source, StringTable.GetString(1523573294));
        dictionary = source;
    }

    public DictionaryAdapter(IDictionary<T0, T1> source)
    {
        ArgumentGuard.RequireNotNull(source, StringTable.GetString(1523573294));
        genericDictionary = source;
    }

    internal IDictionary<T0, T1> GetGenericMap()
    {
        return genericDictionary;
    }

    public void Add(T0 key, T1 value)
    {
        if (dictionary != null)
        {
            dictionary.Add((object)key, (object)value);
        }
        else if (genericDictionary != null)
        {
            genericDictionary.Add(key, value);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    public bool ContainsKey(T0 key)
    {
        if (dictionary != null)
        {
            return dictionary.Contains((object)key);
        }
        else
        {
            return GetGenericMap().ContainsKey(key);
        }
    }

    public bool Remove(T0 key)
    {
        if (dictionary != null)
        {
            // IDictionary.Remove returns nothing, so presence is tested first to produce the bool
            // that the generic contract needs.
            if (dictionary.Contains((object)key))
            {
                dictionary.Remove((object)key);
                return true;
            }
            return false;
        }
        else
        {
            return GetGenericMap().Remove(key);
        }
    }

    public bool TryGetValue(T0 key, out T1 value)
    {
        if (dictionary != null)
        {
            // Testing the key first separates a missing key from one stored with a null value, and
            // yields default(T1) on a miss.
            if (!dictionary.Contains((object)key))
            {
                value = default(T1);
                return false;
            }
            else
            {
                // The cast throws InvalidCastException if the stored object is not a T1, and fails
                // on a stored null when T1 is a value type.
                value = (T1)dictionary[(object)key];
                return true;
            }
        }
        else
        {
            return GetGenericMap().TryGetValue(key, out value);
        }
    }

    public T1 this[T0 key]
    {
        get
        {
            if (dictionary != null)
            {
                // What a missing key does here is decided by the wrapped dictionary's own indexer.
                return (T1)dictionary[(object)key];
            }
            else
            {
                return GetGenericMap()[key];
            }
        }
        set
        {
            if (dictionary != null)
            {
                dictionary[(object)key] = value;
            }
            else
            {
                GetGenericMap()[key] = value;
            }
        }
    }

    /// <summary>
    /// The generic branch adds through ICollection&lt;KeyValuePair&lt;T0, T1&gt;&gt;; the
    /// null-conditional call does nothing if the generic field is also null.
    /// </summary>
    public void Add(KeyValuePair<T0, T1> item)
    {
        if (dictionary != null)
        {
            dictionary.Add((object)item.Key, (object)item.Value);
        }
        else
        {
            ((ICollection<KeyValuePair<T0, T1>>)genericDictionary)?.Add(item);
        }
    }

    public void Clear()
    {
        if (dictionary != null)
        {
            dictionary.Clear();
        }
        else
        {
            GetGenericMap().Clear();
        }
    }

    public bool Contains(KeyValuePair<T0, T1> item)
    {
        if (dictionary != null)
        {
            // A pair matches only if the key is present and object.Equals holds for the stored and
            // given values, so a null value matches a stored null.
            return dictionary.Contains((object)item.Key) && object.Equals(dictionary[(object)item.Key], (object)item.Value);
        }
        else
        {
            return GetGenericMap().Contains(item);
        }
    }

    public void CopyTo(KeyValuePair<T0, T1>[] array, int index)
    {
        if (dictionary != null)
        {
            // Entries go into consecutive slots from index, in the wrapped dictionary's
            // enumeration order. For example, three entries with index 2 fill slots 2, 3 and 4,
            // and an array that is too short throws partway through.
            IDictionaryEnumerator dictionaryEnumerator = dictionary.GetEnumerator();
            // The finally block disposes the enumerator only when it implements IDisposable.
            try
            {
                while (dictionaryEnumerator.MoveNext())
                {
                    DictionaryEntry current = dictionaryEnumerator.Entry;
                    array[index++] = new KeyValuePair<T0, T1>((T0)current.Key, (T1)current.Value);
                }
            }
            finally
            {
                (dictionaryEnumerator as IDisposable)?.Dispose();
            }
        }
        else
        {
            GetGenericMap().CopyTo(array, index);
        }
    }

    public int Count
    {
        get
        {
            if (dictionary != null)
            {
                return dictionary.Count;
            }
            else
            {
                return GetGenericMap().Count;
            }
        }
    }

    public bool IsReadOnly
    {
        get
        {
            if (dictionary != null)
            {
                return dictionary.IsReadOnly;
            }
            else
            {
                return GetGenericMap().IsReadOnly;
            }
        }
    }

    public bool Remove(KeyValuePair<T0, T1> item)
    {
        if (dictionary != null)
        {
            if (dictionary.Contains((object)item.Key))
            {
                object current = dictionary[(object)item.Key];
                // Removal also requires the stored value to equal item.Value under object.Equals;
                // a different value leaves the entry in place and returns false.
                if (object.Equals(current, (object)item.Value))
                {
                    dictionary.Remove((object)item.Key);
                    return true;
                }
                return false;
            }
            // A key that is not present returns false, matching the generic branch.
            return false;
        }
        else
        {
            return GetGenericMap().Remove(item);
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    void IDictionary.Add(object key, object value)
    {
        if (dictionary != null)
        {
            dictionary.Add(key, value);
        }
        else
        {
            // Keys and values from non-generic callers are cast to T0 and T1, so objects of other
            // types fail with InvalidCastException.
            GetGenericMap().Add((T0)key, (T1)value);
        }
    }

    object IDictionary.this[object key]
    {
        get
        {
            if (dictionary != null)
            {
                return dictionary[key];
            }
            else
            {
                return GetGenericMap()[(T0)key];
            }
        }
        set
        {
            if (dictionary != null)
            {
                dictionary[key] = value;
            }
            else
            {
                GetGenericMap()[(T0)key] = (T1)value;
            }
        }
    }

    IDictionaryEnumerator IDictionary.GetEnumerator()
    {
        if (dictionary != null)
        {
            return dictionary.GetEnumerator();
        }
        else
        {
            // The generic enumerator is wrapped so non-generic callers receive DictionaryEntry
            // items; the struct is boxed when returned as the interface.
            return new DictionaryEntryEnumerator<T0, T1>(GetGenericMap().GetEnumerator());
        }
    }

    bool IDictionary.Contains(object key)
    {
        // This member and IsFixedSize test the generic field first; because only one field is ever
        // set, the result matches the usual ordering.
        if (genericDictionary != null)
        {
            return genericDictionary.ContainsKey((T0)key);
        }
        else
        {
            return dictionary.Contains(key);
        }
    }

    bool IDictionary.IsFixedSize
    {
        get
        {
            // A wrapped generic dictionary is reported as not fixed size, since IDictionary<T0,
            // T1> has no such property to forward.
            if (genericDictionary != null)
            {
                return false;
            }
            else
            {
                return dictionary.IsFixedSize;
            }
        }
    }

    /// <summary>
    /// Serves as IDictionary.Remove; for a generic target the bool result is discarded.
    /// </summary>
    public void Remove(object key)
    {
        if (dictionary != null)
        {
            dictionary.Remove(key);
        }
        else
        {
            GetGenericMap().Remove((T0)key);
        }
    }

    void ICollection.CopyTo(Array array, int index)
    {
        if (dictionary != null)
        {
            dictionary.CopyTo(array, index);
        }
        else
        {
            // The Array must be a KeyValuePair<T0, T1>[] here; any other array type throws
            // InvalidCastException from the cast.
            GetGenericMap().CopyTo((KeyValuePair<T0, T1>[])array, index);
        }
    }

    bool ICollection.IsSynchronized
    {
        get
        {
            // A generic target is always reported as not synchronized.
            return dictionary != null && dictionary.IsSynchronized;
        }
    }

    object ICollection.SyncRoot
    {
        get
        {
            if (syncRoot == null)
            {
                // CompareExchange stores the new object only while the field is still null, so
                // racing threads all return the same lock instance.
                System.Threading.Interlocked.CompareExchange(ref syncRoot, new object(), (object)null);
            }
            return syncRoot;
        }
    }

    /// <summary>
    /// Returns whichever target was given to the constructor.
    /// </summary>
    public object GetUnderlying()
    {
        if (dictionary != null)
        {
            return dictionary;
        }
        else
        {
            return GetGenericMap();
        }
    }

    /// <summary>
    /// Adapts a generic pair enumerator to IDictionaryEnumerator; Entry, Key and Value are all
    /// derived from Current.
    /// </summary>
    private readonly struct DictionaryEntryEnumerator<T2, T3> : IDictionaryEnumerator, IEnumerator
    {
        private readonly IEnumerator<KeyValuePair<T2, T3>> inner;

        public DictionaryEntryEnumerator(IEnumerator<KeyValuePair<T2, T3>> source)
        {
            ArgumentGuard.RequireNotNull(source, StringTable.GetString(1523046934));
            inner = source;
        }

        public DictionaryEntry Entry
        {
            get
            {
                return (DictionaryEntry)Current;
            }
        }

        public object Key
        {
            get
            {
                return Entry.Key;
            }
        }

        public object Value
        {
            get
            {
                return Entry.Value;
            }
        }

        public object Current
        {
            get
            {
                // A new DictionaryEntry is built from the inner enumerator's current pair on every
                // read, so Key and Value each rebuild it.
                return new DictionaryEntry(inner.Current.Key, inner.Current.Value);
            }
        }

        public bool MoveNext()
        {
            return inner.MoveNext();
        }

        public void Reset()
        {
            inner.Reset();
        }
    }
}
