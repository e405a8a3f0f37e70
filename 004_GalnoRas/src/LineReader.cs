using System;

    // Reads the items of a string list one after another.
    sealed class LineReader
    {
        #region private members

        private readonly string[] _items;
        private int _enumIndex;
        #endregion

        #region constructor

        /// <summary>
        /// Initializes by parsing a formatted string.
        /// </summary>
        public LineReader(string str, int? maxItems)
        {
            _items = AreaFilter.GetTokens(str, maxItems);
        }

        /// <summary>
        /// Initializes from a string array.
        /// </summary>
        public LineReader(string[] items)
        {
            // Copy the items over
            if (items == null || items.Length == 0)
            {
                // Null and empty input both give an empty list, so Length is 0 and ReadNext
                // returns null at once.
                _items = new string[0];
            }
            else
            {
                _items = new string[items.Length];
                // Copies the items, so later changes to the caller's array do not reach this
                // reader.
                Array.Copy(items, _items, items.Length);
            }
            // Be sure we are at the start of the enumeration
            _enumIndex = 0;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Count of items in the enumeration.
        /// </summary>
        public int Length()
        {
            return _items.Length;
        }
        /// <summary>
        /// Advance to next item and return.
        /// </summary>
        public string ReadNext()
        {
            string value = null;
            // Past the end the index stops advancing, and every further call returns null. A null
            // item in the list looks the same as the end.
            if (_enumIndex < _items.Length)
            {
                value = _items[_enumIndex];
                _enumIndex++;
            }
            return value;
        }
        #endregion
    }
