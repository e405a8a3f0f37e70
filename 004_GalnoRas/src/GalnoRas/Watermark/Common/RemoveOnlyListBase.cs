using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Common
{
    /// <summary>
    /// Provides access to the collection which advantage is specific logic of adding and removing elements (with internal logic only).
    /// </summary>
    [ComVisible(false)]
    public abstract partial class RemoveOnlyListBase<T>: ReadOnlyListBase<T>, IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable, IList, ICollection
    {
        #region PROPERTIES

        /// <summary>
        /// Gets a value indicating whether the ICollection is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            // Removal is allowed, so this reports false. Adding still throws through the base
            // explicit members.
            get { return false; }
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Removes all items from the ICollection.
        /// </summary>
        public void Clear()
        {
            // The change check runs before any notice or removal. If it throws, the list stays
            // unchanged.
            EvaluationLimits.ValidatePartChange();
            // Walks from the last item down so that every item gets OnItemRemoving while it is
            // still in the list. The list is cleared only after all notices.
            for (int i = GetItems().Count - 1; i >= 0; i--)
            {
                OnItemRemoving(GetItems()[i]);
            }
            GetItems().Clear();
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the ICollection.
        /// </summary>
        /// <param name="item">The object to remove from the ICollection.</param>
        /// <returns>true if item was successfully removed from the ICollection; otherwise, false. This method also returns false if item is not found in the original ICollection.</returns>
        public bool Remove(T item)
        {
            EvaluationLimits.ValidatePartChange();
            // The Contains test makes sure the notice is raised only for an item that is present.
            // Only the first equal occurrence is removed.
            if (GetItems().Contains(item))
            {
                OnItemRemoving(item);
                return GetItems().Remove(item);
            }
            return false;
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            EvaluationLimits.ValidatePartChange();
            // The notice comes before removal. A bad index throws here, before any notice is
            // raised.
            OnItemRemoving(GetItems()[index]);
            GetItems().RemoveAt(index);
        }

        /// <summary>
        /// Because this class redeclares the interfaces, these members replace the throwing
        /// explicit ones in the base.
        /// </summary>
        void ICollection<T>.Clear()
        {
            Clear();
        }

        void IList.Clear()
        {
            Clear();
        }

        bool ICollection<T>.Remove(T item)
        {
            return Remove(item);
        }

        void IList.Remove(object value)
        {
            Remove((T)value);
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void IList<T>.RemoveAt(int index)
        {
            RemoveAt(index);
        }
        #endregion
    }
}
