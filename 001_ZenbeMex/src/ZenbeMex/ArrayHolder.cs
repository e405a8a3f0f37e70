/*
 * Generic holder that exposes an item array and an EntryTable header, a struct that carries an
 * array of Filter<T> entries through a getter and a setter.
 */
namespace ZenbeMex
{
    internal sealed class ArrayHolder<T>
    {
        private readonly T[] items;

        private readonly ArrayHolder<T>.EntryTable header;

        public struct EntryTable
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private Filter<T>[] entries;

            public Filter<T>[] GetEntries()
            {
                return entries;
            }

            public void SetEntries(Filter<T>[] value)
            {
                entries = value;
            }
        }

        /// <summary>
        /// EntryTable is a struct, so this returns a copy, and calling SetEntries on the result
        /// leaves the stored header unchanged.
        /// </summary>
        public ArrayHolder<T>.EntryTable GetHeader()
        {
            return header;
        }

        public T[] GetItems()
        {
            return items;
        }
    }
}
