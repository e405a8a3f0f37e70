/*
 * Presents an ICollection<T> as a CollectionAdapterBase<T> by forwarding Contains, Count, CopyTo
 * and enumeration straight to it, so results and exceptions come from the wrapped collection.
 */
using System.Diagnostics;
using System.Collections.Generic;
namespace ZenbeMex.Drawing.Formatting
{
    internal sealed class CollectionAdapter<T> : CollectionAdapterBase<T>
    {
        
        /// <summary>
        /// Hidden from debugger variable views; set once in the constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICollection<T> collection;

        internal CollectionAdapter(ICollection<T> collection)
        {
            // Null is rejected here so no forwarding member needs its own check.
            if (collection == null)
            {
                throw new System.ArgumentNullException("collection");
            }
            this.collection = collection;
        }

        public override bool Contains(T item)
        {
            return this.collection.Contains(item);
        }

        public override int Count
        {
            get => this.collection.Count;
        }

        public override void CopyTo(T[] array, int arrayIndex)
        {
            this.collection.CopyTo(array, arrayIndex);
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return this.collection.GetEnumerator();
        }
    }
}
