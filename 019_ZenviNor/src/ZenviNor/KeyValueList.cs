using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenviNor
{
	/// <summary>
	/// A list of key/value pairs whose keys are compared case-insensitively.
	/// </summary>
    [Serializable]
    public sealed class KeyValueList : IEnumerable<LabelPair>
    {
		/// <summary>
		/// The entries.
		/// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<LabelPair> entries;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValueList"/> class.
        /// </summary>
        public KeyValueList()
        {
            entries = new List<LabelPair>();
        }

		/// <summary>
		/// Determines whether the list contains the key.
		/// </summary>
		/// <returns>System.Boolean.</returns>
        public bool ContainsKey(string a)
        {
            return IndexOf(a) != -1;
        }

        /// <summary>
        /// Adds the entry or replaces the value of an existing one.
        /// </summary>
        public void SetValue(string a, string b)
        {
            // Lookup is a linear scan, so each set, get or remove costs time proportional to the
            // entry count.
            var index = IndexOf(a);

            if (index == -1)
            {
                var entry = new LabelPair(
                    a,
                    b);
                entries.Add(entry);
            }
            else
            {
                // The existing key keeps its original casing; only the value changes, and the
                // entry keeps its position.
                entries[index].SetSecond(b);
            }
        }

        /// <summary>
        /// Gets or sets the object that has the specified string name.
        /// </summary>
        /// <value>Property value.</value>
		/// <exception cref="ArgumentException">Thrown when the key is not found.</exception>
        public string this[string a]
        {
            get
            {
                var i = IndexOf(a);
                // Unlike SetValue, reading a missing key throws, with the key as the message.
                if (i == -1) throw new ArgumentException(a);
                return entries[i].GetSecond();
            }

            set
            {
                SetValue(a, value);
            }
        }

        /// <summary>
        /// Removes the object with the specified name.
        /// </summary>
        public void Remove(string a)
        {
            var index = IndexOf(a);
            // Removing a key that is absent is silently ignored.
            if (index != -1) entries.RemoveAt(index);
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int GetCount()
        {
            var this_ = this;
            return this_.entries.Count;
        }

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>System.Collections.Generic.IEnumerator&lt;LabelPair&gt;.</returns>
        public IEnumerator<LabelPair> GetEnumerator()
        {
            var this_ = this;
            return (IEnumerator<LabelPair>)this_.entries.GetEnumerator();
        }

        #region IEnumerable Members

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>System.Collections.IEnumerator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

		/// <summary>
		/// Finds the index of the key.
		/// </summary>
		/// <param name="a">The key.</param>
		/// <returns>System.Int32.</returns>
        private int IndexOf(string a)
        {
            var count = GetCount();
            for (var i = 0; i < count; i++)
            {
                // A stored null key throws here; a null argument simply never matches.
                if (entries[i].GetFirst().Equals(a, StringComparison.OrdinalIgnoreCase))
                    return i;
            }

            // Callers rely on -1 meaning absent.
            return -1;
        }
    }

}
