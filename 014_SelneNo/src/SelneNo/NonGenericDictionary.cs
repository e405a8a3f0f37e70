using System;
using System.Collections;

namespace SelneNo
{
    /// <summary>
    /// Represents a non-generic dictionary.
    /// </summary>
    public class NonGenericDictionary : IDictionary
    {
        /// <summary>
        /// The dictionary.
        /// </summary>
        protected readonly IDictionary Dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="NonGenericDictionary"/> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        public NonGenericDictionary(IDictionary dictionary)
        {
            // The reference is kept as given, with no copy and no null check, so every member
            // below acts on the caller's store and a null here surfaces later as a
            // NullReferenceException on first use rather than at construction.
            this.Dictionary = dictionary;
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.IDictionary"/> object has a fixed size.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.IDictionary"/> object has a fixed size; otherwise, false.
        /// </returns>
        public bool IsFixedSize
        {
            // Size and write limits are reported from the inner store, so a read-only or
            // fixed-size store stays so through this wrapper.
            get { return this.Dictionary.IsFixedSize; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.IDictionary"/> object is read-only.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.IDictionary"/> object is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
        {
            get { return this.Dictionary.IsReadOnly; }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.ICollection"/> object containing the keys of the <see cref="T:System.Collections.IDictionary"/> object.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.ICollection"/> object containing the keys of the <see cref="T:System.Collections.IDictionary"/> object.
        /// </returns>
        public ICollection Keys
        {
            // This is the inner store's own collection rather than a snapshot, so for the
            // framework's dictionaries it tracks later changes.
            get { return this.Dictionary.Keys; }
        }

        /// <summary>
        /// Removes the element with the specified key from the <see cref="T:System.Collections.IDictionary"/> object.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        public void Remove(object key)
        {
            // A missing key is handled by the inner store; for the framework's dictionaries this
            // is a silent no-op rather than an error.
            this.Dictionary.Remove(key);
        }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.ICollection"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"/>. The <see cref="T:System.Array"/> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array"/> at which copying begins.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="array"/> is null.
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than zero.
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="array"/> is multidimensional.
        /// -or-
        /// The number of elements in the source <see cref="T:System.Collections.ICollection"/> is greater than the available space from <paramref name="index"/> to the end of the destination <paramref name="array"/>.
        /// -or-
        /// The type of the source <see cref="T:System.Collections.ICollection"/> cannot be cast automatically to the type of the destination <paramref name="array"/>.
        /// </exception>
        public void CopyTo(Array array, int index)
        {
            // Entries are written as the inner store writes them, typically DictionaryEntry
            // values, so the destination array must accept that element type.
            this.Dictionary.CopyTo(array, index);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The explicit IEnumerable member returns the same inner enumerator, so untyped
            // callers see the same DictionaryEntry sequence as the typed overload.
            return this.Dictionary.GetEnumerator();
        }

        /// <summary>
        /// Adds an element with the specified key and value to the <see cref="T:System.Collections.IDictionary"/> object.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add.</param>
        public void Add(object key, object value)
        {
            // Duplicate, null or read-only failures are whatever the inner store throws; nothing
            // is caught or translated here.
            this.Dictionary.Add(key, value);
        }

        /// <summary>
        /// Removes all elements from the <see cref="T:System.Collections.IDictionary"/> object.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="T:System.Collections.IDictionary"/> object is read-only.
        /// </exception>
        public void Clear()
        {
            this.Dictionary.Clear();
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.IDictionary"/> object contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="T:System.Collections.IDictionary"/> object.</param>
        /// <returns>
        /// true if the <see cref="T:System.Collections.IDictionary"/> contains an element with the key; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="key"/> is null.</exception>
        public bool Contains(object key)
        {
            // Null handling belongs to the inner store, so the ArgumentNullException above holds
            // only when the inner store throws it.
            return this.Dictionary.Contains(key);
        }

        /// <summary>
        /// Returns an <see cref="T:System.Collections.IDictionaryEnumerator"/> object for the <see cref="T:System.Collections.IDictionary"/> object.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IDictionaryEnumerator"/> object for the <see cref="T:System.Collections.IDictionary"/> object.
        /// </returns>
        public IDictionaryEnumerator GetEnumerator()
        {
            // This public overload returns the inner enumerator typed as IDictionaryEnumerator, so
            // foreach over this class yields DictionaryEntry items with Key and Value, matching
            // the inner store's own order and its rules on changes during enumeration.
            return this.Dictionary.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.ICollection"/>.
        /// </summary>
        /// <returns>The number of elements contained in the <see cref="T:System.Collections.ICollection"/>.
        /// </returns>
        public int Count
        {
            // Derived class members see changes made through this wrapper and directly on the
            // inner store alike, since both share one store.
            get { return this.Dictionary.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether access to the <see cref="T:System.Collections.ICollection"/> is synchronized (thread safe).
        /// </summary>
        /// <returns>true if access to the <see cref="T:System.Collections.ICollection"/> is synchronized (thread safe); otherwise, false.
        /// </returns>
        public bool IsSynchronized
        {
            // This wrapper adds no locking of its own, so thread safety is exactly the inner
            // store's.
            get { return this.Dictionary.IsSynchronized; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"/>.
        /// </summary>
        /// <returns>An object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"/>.
        /// </returns>
        public object SyncRoot
        {
            // Locking on this object coordinates with any other code that locks the inner store's
            // SyncRoot, since both see the same object.
            get { return this.Dictionary.SyncRoot; }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.ICollection"/> object containing the values in the <see cref="T:System.Collections.IDictionary"/> object.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.ICollection"/> object containing the values in the <see cref="T:System.Collections.IDictionary"/> object.
        /// </returns>
        public ICollection Values
        {
            // As with Keys, this is the inner collection, and its order matches Keys for the same
            // unchanged store.
            get { return this.Dictionary.Values; }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Object"/> with the specified key.
        /// </summary>
        public object this[object key]
        {
            // Lookup semantics come from the inner store: a Hashtable returns null for a missing
            // key, so null can mean either absent or a stored null; use Contains to tell them
            // apart.
            get { return this.Dictionary[key]; }
            // Assignment adds or replaces, unlike Add, which the inner store may reject for a
            // duplicate key.
            set { this.Dictionary[key] = value; }
        }
    }

}
