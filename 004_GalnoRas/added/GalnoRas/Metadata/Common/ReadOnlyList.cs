using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// A list that callers read only; the library fills it through <see cref="AddItem"/>.
    /// </summary>
    /// <typeparam name="T">The type of the elements.</typeparam>
    public class ReadOnlyList<T> : IReadOnlyList<T>
    {
        private readonly List<T> items;

        internal ReadOnlyList()
        {
            items = new List<T>();
        }

        internal ReadOnlyList(IEnumerable<T> collection)
        {
            items = new List<T>(collection);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        internal void AddItem(T item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Makes the list hold the given items, in their order.
        /// </summary>
        internal void SyncWith(IEnumerable<T> collection)
        {
            items.Clear();
            items.AddRange(collection);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
