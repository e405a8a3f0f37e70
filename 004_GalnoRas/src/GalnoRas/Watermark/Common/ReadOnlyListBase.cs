using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using GalnoRas.Watermark.Common;

//ReSharper disable once CheckNamespace
namespace GalnoRas.Watermark.Common
{
    /// <summary>
    /// Provides access to the read-only list which advantage is specific logic of adding elements (with internal logic only).
    /// </summary>
    [ComVisible(false)]
    public abstract class ReadOnlyListBase<T>: IReadableList<T>, IEnumerable, IList, ICollection, IList<T>, ICollection<T>, IEnumerable<T>
    {
        #region FIELDS

        /// <summary>
        /// Backing list. Reads go through GetItems, and the only internal way in is AddItem, so
        /// derived types decide what enters.
        /// </summary>
        private List<T> FItems;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the ReadOnlyListBase class.
        /// </summary>
        protected internal ReadOnlyListBase()
        {
            // SetItems is private and called only here, so GetItems never returns null and a new
            // list starts with Count 0.
            SetItems(new List<T>());
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets count of elements in the current collection.
        /// </summary>
        public virtual int Count
        {
            get { return GetItems().Count; }
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread-safe).
        /// </summary>
        bool ICollection.IsSynchronized
        {
            // Reports the inner list's value. For List<T> this is false, so callers that share the
            // list across threads must lock on SyncRoot themselves.
            get { return ((ICollection)GetItems()).IsSynchronized; }
        }
        
        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return ((ICollection)GetItems()).SyncRoot; }
        }

        /// <summary>
        /// Gets a value indicating whether the IList is read-only.
        /// </summary>
        bool IList.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public virtual bool IsReadOnly
        {
            // The base list is read-only. RemoveOnlyListBase overrides this to false, and
            // IList.IsReadOnly follows that override.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the IList has a fixed size.
        /// </summary>
        bool IList.IsFixedSize
        {
            // Reports the inner List<T>, which gives false. Adding is still refused by the
            // explicit Add and Insert members below.
            get { return ((IList)GetItems()).IsFixedSize; }
        }
        
        #endregion

        #region PROPERTIES INDEXES

        /// <summary>
        /// Internal access to the mutable list. Derived types add and remove through it, and
        /// callers in the assembly must keep their own invariants, such as no duplicates.
        /// </summary>
        internal List<T> GetItems()
        {
            return FItems;
        }
        
        private void SetItems(List<T> value)
        {
            FItems = value;
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        public virtual T this[int index]
        {
            // An index below 0 or at or above Count throws ArgumentOutOfRangeException from
            // List<T>.
            get { return GetItems()[index]; }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        T IList<T>.this[int index]
        {
            get { return this[index]; }
            // Always refused. Contents change only through AddItem or the removal methods of
            // RemoveOnlyListBase.
            set { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new System.NotSupportedException(); }
        }

        #endregion

        #region METHODS
        /// <summary>
        /// Copies the elements of the current System.Collections.ICollection to an System.Array, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from current collection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)GetItems()).CopyTo(array, index);
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        int IList.Add(object value)
        {
            // Public adding is always refused. Internal code adds through AddItem.
            throw new System.NotSupportedException();
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void ICollection<T>.Add(T item)
        {
            throw new System.NotSupportedException();
        }

        bool IList.Contains(object value)
        {
            // The cast throws InvalidCastException when value is not a T. A null value for a
            // value-type T throws NullReferenceException.
            return Contains((T)value);
        }

        /// <summary>
        /// Determines whether the current IList contains a specific item.
        /// </summary>
        /// <param name="item">The object to locate in the current IList.</param>
        /// <returns>true if item is found in the current IList; otherwise, false.</returns>
        public virtual bool Contains(T item)
        {
            // Matching uses EqualityComparer<T>.Default, so an overridden Equals on T decides what
            // counts as present.
            return GetItems().Contains(item);
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void ICollection<T>.Clear()
        {
            throw new System.NotSupportedException();
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void IList.Clear()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Copies the elements of the current ICollection to an array, starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from current collection.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            // Throws if the array has fewer than Count free slots after arrayIndex.
            GetItems().CopyTo(array, arrayIndex);
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        bool ICollection<T>.Remove(T item)
        {
            throw new System.NotSupportedException();
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void IList.Remove(object value)
        {
            throw new System.NotSupportedException();
        }

        int IList.IndexOf(object value)
        {
            // Same cast rules as IList.Contains.
            return IndexOf((T)value);
        }

        /// <summary>
        /// Determines the index of a specific item in the current IList.
        /// </summary>
        /// <param name="item">The object to locate in the current IList.</param>
        /// <returns>The index of item if found in the current IList; otherwise, -1.</returns>
        public virtual int IndexOf(T item)
        {
            // Returns the first matching index, or -1 when there is no match.
            return GetItems().IndexOf(item);
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void IList.Insert(int index, object value)
        {
            throw new System.NotSupportedException();
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void IList<T>.Insert(int index, T item)
        {
            throw new System.NotSupportedException();
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void IList.RemoveAt(int index)
        {
            throw new System.NotSupportedException();
        }

        /// <exception cref="System.NotSupportedException">Always throws an exception for read-only collection.</exception>
        void IList<T>.RemoveAt(int index)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator&lt;T&gt; that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<T> GetEnumerator()
        {
            // The enumerator is that of List<T>. Changing the list during enumeration makes the
            // next MoveNext throw InvalidOperationException.
            return GetItems().GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Routes to the virtual method so that overrides also apply to non-generic
            // enumeration.
            return GetEnumerator();
        }

        /// <summary>
        /// No duplicate check is made here. Callers that need unique items must test Contains
        /// first, as FindImages does.
        /// </summary>
        internal virtual void AddItem(T item)
        {
            GetItems().Add(item);
        }
        #endregion
    }
}
