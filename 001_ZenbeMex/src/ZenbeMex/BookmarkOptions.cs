/*
 * Wraps an array of qwp values and compares two instances by their contents, in order. Equality
 * and the hash both walk the items in order, so two instances with the same values in the same
 * order are equal and hash the same.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed class BookmarkOptions
    {
        private readonly qwp[] _items;

        public BookmarkOptions()
        {
            this._items = new qwp[0];
        }

        public BookmarkOptions(qwp item)
        {
            this._items = new qwp[] { item };
        }

        /// <summary>
        /// Keeps the given array itself, so changes the caller makes to it later show through here.
        /// </summary>
        public BookmarkOptions(qwp[] items)
        {
            this._items = items;
        }

        /// <summary>
        /// Converts each int to qwp by a plain cast. The values are not checked.
        /// </summary>
        public BookmarkOptions(int[] items)
        {
            this._items = new qwp[items.Length];

            for (int i = 0; i < items.Length; i++)
            {
                this._items[i] = (qwp)items[i];
            }
        }

        public override bool Equals(object d)
        {
            if (d == null)
            {
                return false;
            }

            if (ReferenceEquals(this, d))
            {
                return true;
            }

            // Requires the exact type, so an instance never equals an object of any other type.
            if (d.GetType() != typeof(BookmarkOptions))
            {
                return false;
            }

            return this.IsEqualTo((BookmarkOptions)d);
        }

        internal bool IsEqualTo(BookmarkOptions d)
        {
            if (d == null)
            {
                return false;
            }

            if (ReferenceEquals(this, d))
            {
                return true;
            }

            if (this._items.Length != d._items.Length)
            {
                return false;
            }

            for (int i = 0; i < this._items.Length; i++)
            {
                if (this._items[i] != d._items[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // With no items the hash is just this seed. Each item then multiplies the running hash
            // by the constant and adds its integer value, so order matters: [1,2] and [2,1] hash
            // differently.
            int hash = -1220689852;
            for (int i = 0; i < this._items.Length; i++)
            {
                hash = (hash * -1521134295) + (int)this._items[i];
            }

            return hash;
        }

        public int Count()
        {
            return this._items.Length;
        }

        /// <summary>
        /// Reads the array directly, so an index outside 0..Count()-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public qwp this[int d]
        {
            get
            {
                return this._items[d];
            }
        }
    }
}
