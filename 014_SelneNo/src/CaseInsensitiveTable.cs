/*
 * Stores hpn values under string keys in insertion order and matches keys without regard to case.
 * Every lookup, removal and indexer call goes through GetSortDirection, which scans the list for
 * the first Entry whose KeyMatches accepts the key. The indexer setter updates that entry in place
 * or appends a new one, while the public Add appends unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Net.Security;
using System.Runtime.CompilerServices;

/// <summary>
/// Key/value list whose key lookup ignores case by comparing upper-cased keys. Lookup
/// is a linear scan, so cost grows with Count.
/// </summary>
internal sealed class CaseInsensitiveTable : ICollection, IEnumerable {
    #region Fields

    /// <summary>
    /// Keeps entries in insertion order. Duplicate keys can coexist when they are added through
    /// Add, and lookups then see only the first of them.
    /// </summary>
    List<Entry> sortKeysList = new List<Entry>();

    #endregion
    #region . ctors

    public CaseInsensitiveTable() {

    }

    #endregion

    #region Methods

    /// <summary>
    /// Appends without checking for an existing key, so adding "a" after "A" leaves two entries.
    /// </summary>
    public void Add(String key, hpn value) {
        this.Add(new Entry(key, value));
    }

    /// <summary>
    /// Removes only the first matching entry. List.Remove finds it through Entry.Equals, which
    /// accepts that same first entry, and a missing key is ignored.
    /// </summary>
    public void Remove(String key) {
        Entry sortDirectionHolder = this.GetSortDirection(key);
        if (sortDirectionHolder != null) {
            sortKeysList.Remove(sortDirectionHolder);
        }
    }

    public bool ContainsKey(String key) {
        return this.GetSortDirection(key) != null;
    }

    private void Add(Entry sortKeyHolder) {
        sortKeysList.Add(sortKeyHolder);
    }

    private void Set(String key, hpn direction) {
        Entry sortDirectionHolder = this.GetSortDirection(key);
        if (sortDirectionHolder == null) {
            this.Add(key, direction);
        }
        else {
            sortDirectionHolder.SetValue(direction);
        }
    }

    /// <summary>
    /// Returns the first match or null. A null key throws inside KeyMatches when the list is not
    /// empty.
    /// </summary>
    private Entry GetSortDirection(String key) {
        foreach (Entry sortDirectionHolder in this.sortKeysList) {
            if (sortDirectionHolder.KeyMatches(key)) {
                return sortDirectionHolder;
            }
        }
        return null;
    }

    #endregion
    #region Props

    /// <summary>
    /// Reading a missing key calls GetValue on null and throws NullReferenceException, so check
    /// ContainsKey first; writing a missing key appends a new entry.
    /// </summary>
    public hpn this[String key] {
        get { return GetSortDirection(key).GetValue(); }
        set { Set(key, value); }
    }

    #endregion

    #region Interface Implementations

    private sealed class Entry {
        #region . ctors

        public Entry(String key, hpn value) {
            SetValue(value);
            this.key = key;
        }

        #endregion
        #region Methods


        public String GetKey() {
            return key;
        }

        public hpn GetValue() {
            return value;
        }

        public void SetValue(hpn value) {
            this.value = value;
        }

        public Boolean KeyMatches(String key) {
            // Matching compares hash codes first, then the upper-cased keys themselves.
            String upperKey = key.ToUpper();
            return this.GetHashCode() == upperKey.GetHashCode() && this.GetKey().ToUpper() == upperKey;
        }

        #endregion
        #region Equality Methods

        public override bool Equals(Object obj) {
            Entry pairToCompare = obj as Entry;
            if (pairToCompare == null) {
                return false;
            }
            if (this == pairToCompare) {
                return true;
            }
            return this.KeyMatches(pairToCompare.GetKey());
        }

        /// <summary>
        /// Caches the hash of the upper-cased key, which stays valid because key is readonly. The
        /// value -1 marks the cache as empty, so a key whose hash is -1 is hashed again on every
        /// call.
        /// </summary>
        public override int GetHashCode() {
            if (this.hashCode == -1) {
                this.hashCode = this.GetKey().ToUpper().GetHashCode();
            }
            return this.hashCode;
        }

        #endregion
        #region Fields

        hpn value;
        private Int32 hashCode = -1;
        readonly String key;

        #endregion
    }

    /// <summary>
    /// Enumeration and CopyTo yield the private Entry objects themselves, not keys or values.
    /// </summary>
    System.Collections.IEnumerator IEnumerable.GetEnumerator() {
        return sortKeysList.GetEnumerator();
    }

    void ICollection.CopyTo(Array array, int index) {
        ((ICollection)this.sortKeysList).CopyTo(array,index);
    }

    public Int32 Count {
        get { return this.sortKeysList.Count; }
    }

    Object ICollection.SyncRoot {
        get { return ((ICollection)this.sortKeysList).SyncRoot; }
    }

    bool ICollection.IsSynchronized {
        get { return ((ICollection)this.sortKeysList).IsSynchronized; }
    }

    #endregion
}
