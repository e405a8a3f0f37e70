using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents options collection for searching signatures.
    /// </summary>
    public class SearchOptionsCollection : ICloneable, IEnumerable<SearchOptions>
    {
        #region Private variablesm.

        /// <summary>
        /// Holds the highest DocumentPageNumber among Items, recomputed by RebuildIndex.
        /// </summary>
        int numberOfPagesToSearch;
        /// <summary>
        /// A per-type index over Items. Editing Items directly leaves it stale until RebuildIndex
        /// runs.
        /// </summary>
        Dictionary<SearchType, List<SearchOptions>> searchTypes;
        /// <summary>
        /// A flat copy of Items in the same order, rebuilt by RebuildIndex.
        /// </summary>
        List<object> searchOptionsAsList;

        /// <summary>
        /// The configuration values.
        /// </summary>
        SignatureConfig config;

        List<SearchOptions> items;
        #endregion

        #region Constructor

        /// <summary>
        /// Create new instance of this class.
        /// </summary>
        public SearchOptionsCollection()
        {
            this.SetOptionsByType(new Dictionary<SearchType, List<SearchOptions>>());
            this.SetItems(new List<SearchOptions>());
            this.SetFlatOptions(new List<object>());

            this.SetMaxPageNumber(0);
        }

        /// <summary>
        /// Contructor of a class.
        /// </summary>
        /// <param name="options"></param>
        public SearchOptionsCollection(SearchOptions options)
            : this()
        {
            // Items is changed directly here, so the index has to be rebuilt by hand.
            this.Items.Add(options);
            this.RebuildIndex();
        }

        /// <summary>
        /// Constructor for search options variable.
        /// </summary>
        /// <param name="items"></param>
        public SearchOptionsCollection(List<SearchOptions> items)
            : this()
        {
            // The list is copied into this collection's own list, but the SearchOptions objects
            // are shared. A null list throws.
            this.Items.AddRange(items);
            this.RebuildIndex();
        }
        #endregion

        #region Internal Methods.

        /// <summary>
        /// Gets the highest page number to search.
        /// </summary>
        /// <returns></returns>
        internal int GetMaxPageNumber()
        {
            return numberOfPagesToSearch;
        }

        /// <summary>
        /// Sets the highest page number to search.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetMaxPageNumber(int value)
        {
            this.numberOfPagesToSearch = value;
        }

        /// <summary>
        /// Gets the barcode options.
        /// </summary>
        internal List<SearchOptions> GetBarcodeOptions()
        {
            return this.GetOptionsOfType(SearchType.Barcode);
        }

        /// <summary>
        /// Gets the digital options.
        /// </summary>
        internal List<SearchOptions> GetDigitalOptions()
        {
            return this.GetOptionsOfType(SearchType.Digital);
        }

        /// <summary>
        /// Gets the QR code options.
        /// </summary>
        internal List<SearchOptions> GetQRCodeOptions()
        {
            return this.GetOptionsOfType(SearchType.QRCode);
        }
        
        /// <summary>
        /// Gets the search types.
        /// </summary>
        /// <returns></returns>
        internal Dictionary<SearchType, List<SearchOptions>> GetOptionsByType()
        {
            return this.searchTypes;
        }

        /// <summary>
        /// Sets the search types.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetOptionsByType(Dictionary<SearchType, List<SearchOptions>> value)
        {
            this.searchTypes = value;
        }

        /// <summary>
        /// Gets the search options as list.
        /// </summary>
        /// <returns></returns>
        internal List<object> GetFlatOptions()
        {
            return this.searchOptionsAsList;
        }

        /// <summary>
        /// Sets the search options as list.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetFlatOptions(List<object> value)
        {
            this.searchOptionsAsList = value;
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns></returns>
        internal SignatureConfig GetConfig()
        {
            return config;
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetConfig(SignatureConfig value)
        {
            this.config = value;
            // Only items with no config receive this one, and existing configs are kept. Items
            // added later are not updated.
            foreach (var item in Items)
            {
                if (item.GetConfig() == null)
                {
                    item.SetConfig(this.config);
                }
            }
        }

        /// <summary>
        /// A type seen for the first time gets an empty list stored for it. This never returns
        /// null, and even a read can add a dictionary entry.
        /// </summary>
        internal List<SearchOptions> GetOptionsOfType(SearchType type)
        {
            List<SearchOptions> list = null;
            if (GetOptionsByType().ContainsKey(type))
            {
                list = GetOptionsByType()[type];
            }

            if (list == null)
            {
                list = new List<SearchOptions>();
                GetOptionsByType().Add(type, list);
            }

            return list;
        }

        /// <summary>
        /// Determines whether [has search key] [the specified type].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if [has search key] [the specified type]; otherwise, <c>false</c>.
        /// </returns>
        internal bool HasOptionsOfType(SearchType type)
        {
            var searchList = GetOptionsOfType(type);
            return searchList != null && searchList.Count > 0;
        }

        /// <summary>
        /// Gets the digital search object.
        /// </summary>
        /// <returns></returns>
        internal SearchOptions GetFirstDigitalOption()
        {
            if (!HasOptionsOfType(SearchType.Digital))
            {
                return null;
            }
            // Returns the first digital option in Items order.
            return GetOptionsOfType(SearchType.Digital)[0];
        }

        /// <summary>
        /// Gets the search options.
        /// </summary>
        /// <returns></returns>
        internal SearchOptions GetFirstOption()
        {
            // Returns null when the collection is empty.
            return Items.Count > 0 ? Items[0] : null;
        }
        #endregion

        #region Public Members.

        /// <summary>
        /// Get list of collection items.
        /// </summary>
        public List<SearchOptions> Items
        {
            // The live list is exposed. Changing it directly bypasses the index and the page
            // maximum.
            get { return items; }
        }

        /// <summary>
        /// Sets the items.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetItems(List<SearchOptions> value)
        {
            this.items = value;
        }

        /// <summary>
        /// Adds the specified options.
        /// </summary>
        /// <param name="options">The options.</param>
        public void Add(SearchOptions options)
        {
            Items.Add(options);
            this.RebuildIndex();
        }

        /// <summary>
        /// Removes the specified options.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        public bool Remove(SearchOptions options)
        {
            bool flag = false;
            // The index is rebuilt only when something was removed. Only the first equal item is
            // removed.
            if (Items.Contains(options))
            {
                flag = Items.Remove(options);
                this.RebuildIndex();
            }
            return flag;
        }
        #endregion

        /// <summary>
        /// Use to set the corresponding search key.
        /// </summary>
        internal void RebuildIndex()
        {
            // Everything derived is reset before the rescan, so removed items do not linger.
            this.SetMaxPageNumber(0);
            // Lists are cleared in place rather than replaced, so lists handed out earlier show
            // the new contents.
            foreach (SearchType type in System.Enum.GetValues(typeof(SearchType)))
            {
                List<SearchOptions> list = this.GetOptionsOfType(type);
                if (list != null)
                {
                    list.Clear();
                }
            }
            this.SetFlatOptions(new List<object>());
            foreach (SearchOptions item in Items)
            {
                // A null page number compares false and never raises the maximum, e.g. pages 1,
                // null and 3 give 3.
                if (item.DocumentPageNumber > this.GetMaxPageNumber())
                {
                    this.SetMaxPageNumber(item.DocumentPageNumber.Value);
                }
                // An item whose search type was never set is filed under the enum's zero value.
                List<SearchOptions> searchKeyList = this.GetOptionsOfType(item.GetSearchType());
                if (searchKeyList != null)
                {
                    searchKeyList.Add(item);
                }

                GetFlatOptions().Add(item);
            }
        }

        /// <summary>
        /// Gets the options of the signature type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        internal List<SearchOptions> GetOptionsOfSignatureType(SignatureType type)
        {
            List<SearchOptions> optionList = null;
            switch (type)
            {
                case SignatureType.Barcode:
                    optionList = this.GetBarcodeOptions();
                    break;
                case SignatureType.Digital:
                    optionList = this.GetDigitalOptions();
                    break;
                case SignatureType.QRCode:
                    optionList = this.GetQRCodeOptions();
                    break;
                default:
                    // Any other type is reported through ThrowNotImplemented, with the type in the
                    // message.
                    SignatureErrors.ThrowNotImplemented("Undefined signature type: {0}", new object[] { type });
                    break;
            }
            return optionList;
        }

        /// <summary>
        /// Resets the matches of all options.
        /// </summary>
        internal virtual void ResetAllMatches()
        {
            foreach (SearchOptions search in Items)
            {
                search.ResetMatches();
            }
        }

        /// <summary>
        /// Get count of pages to search.
        /// </summary>
        /// <param name="pagesCount"></param>
        /// <returns></returns>
        internal int CountMatchingPages(int pagesCount)
        {
            int numberOfPages = 0;
            foreach (SearchOptions options in Items)
            {
                // Per-option counts are summed, so a page chosen by two options counts twice, e.g.
                // pages {1,2} and {2,3} give 4.
                numberOfPages += options.GetMatchingPages(pagesCount).Count;
            }
            return numberOfPages;
        }

        /// <summary>
        /// Clone concrete search.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // This is shallow. The clone gets its own list and index, but shares the SearchOptions
            // objects, and config is not carried over.
            return new SearchOptionsCollection(this.Items);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"></see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<SearchOptions> GetEnumerator()
        {
            // Enumerates the live list, so calling Add or Remove during a foreach throws.
            return Items.GetEnumerator();
        }
    }
}
