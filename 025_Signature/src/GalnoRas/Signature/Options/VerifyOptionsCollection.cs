/*
 * Holds an ordered list of verification option objects and keeps three derived views in step with
 * it: a per-type index, a flat item list and the highest requested page number. Every constructor,
 * Add and Remove changes Items first and then calls RebuildIndex. RebuildIndex empties each
 * per-type list in place and refills all three views from Items in order. The typed getters read
 * from that index and lazily create an empty list for any type asked about, so they never return
 * null. Edits made straight to the public Items list bypass the index until RebuildIndex runs
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Collection of <see cref="VerifyOptions"/> items
    /// </summary>
    public class VerifyOptionsCollection : ICloneable, IEnumerable<VerifyOptions>
    {
        /// <summary>
        /// Largest DocumentPageNumber among the items as of the last RebuildIndex, or 0 when there
        /// are no items or none of them carries a page number.
        /// </summary>
        private int _verifyPageCount;
        /// <summary>
        /// Per-type lists handed out by GetOptionsForType. RebuildIndex clears and refills these
        /// same list instances, so a list obtained earlier reflects later rebuilds.
        /// </summary>
        private Dictionary<VerificationType, List<VerifyOptions>> _verificationType2VerifyOptions;
        /// <summary>
        /// Flat copy of Items in Items order. RebuildIndex replaces it with a new list, so a
        /// reference taken from GetAllItems before a rebuild keeps the old contents.
        /// </summary>
        private List<object> _verifyOptionsSortedByVerificationOrder;

        /// <summary>
        /// Config pushed into items by SetConfig. Clone does not carry it over, so a cloned
        /// collection starts with none.
        /// </summary>
        private SignatureConfig _signatureConfig;

        private List<VerifyOptions> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyOptionsCollection"/> class.
        /// </summary>
        public VerifyOptionsCollection()
        {
            // The dictionary and both lists must exist before the other constructors, which chain
            // here, add items and call RebuildIndex.
            SetOptionsByType(new Dictionary<VerificationType, List<VerifyOptions>>());
            SetItems(new List<VerifyOptions>());
            SetAllItems(new List<object>());
            SetMaxPageNumber(0);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyOptionsCollection" /> class.
        /// </summary>
        /// <param name="options">The options.</param>
        public VerifyOptionsCollection(VerifyOptions options) : this()
        {
            Items.Add(options);
            RebuildIndex();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyOptionsCollection" /> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public VerifyOptionsCollection(List<VerifyOptions> items) : this()
        {
            // AddRange copies the references from items into this collection's own list, so later
            // changes to the caller's list are not seen here. A null list makes AddRange throw.
            Items.AddRange(items);
            RebuildIndex();
        }

        internal int GetMaxPageNumber()
        {
            return _verifyPageCount;
        }

        private void SetMaxPageNumber(int value)
        {
            _verifyPageCount = value;
        }

        internal List<VerifyOptions> GetTextOptions()
        {
            return GetOptionsForType(VerificationType.Text);
        }

        internal List<VerifyOptions> GetImageOptions()
        {
            return GetOptionsForType(VerificationType.Image);
        }

        internal List<VerifyOptions> GetBarcodeOptions()
        {
            return GetOptionsForType(VerificationType.Barcode);
        }

        internal List<VerifyOptions> GetQRCodeOptions()
        {
            return GetOptionsForType(VerificationType.QRCode);
        }

        internal List<VerifyOptions> GetStampOptions()
        {
            return GetOptionsForType(VerificationType.Stamp);
        }

        internal List<VerifyOptions> GetDigitalOptions()
        {
            return GetOptionsForType(VerificationType.Digital);
        }

        internal Dictionary<VerificationType, List<VerifyOptions>> GetOptionsByType()
        {
            return _verificationType2VerifyOptions;
        }

        internal void SetOptionsByType(Dictionary<VerificationType, List<VerifyOptions>> value)
        {
            _verificationType2VerifyOptions = value;
        }

        internal List<Object> GetAllItems()
        {
            return _verifyOptionsSortedByVerificationOrder;
        }

        internal void SetAllItems(List<Object> value)
        {
            _verifyOptionsSortedByVerificationOrder = value;
        }

        internal SignatureConfig GetConfig()
        {
            return _signatureConfig;
        }

        internal void SetConfig(SignatureConfig value)
        {
            _signatureConfig = value;
            // Only items whose config is still null receive this one, and items that already have
            // a config keep it. Items added after this call are not touched, because Add does not
            // call SetConfig.
            foreach (VerifyOptions item in Items)
            {
                if (item.GetSignatureConfig() == null)
                {
                    item.SetSignatureConfig(_signatureConfig);
                }
            }
        }

        internal List<VerifyOptions> GetOptionsForType(VerificationType verificationType)
        {
            List<VerifyOptions> options = null;
            if (GetOptionsByType().ContainsKey(verificationType))
            {
                options = GetOptionsByType()[verificationType];
            }

            // A missing entry is created and stored, so this never returns null. Asking about any
            // type adds a key to the dictionary as a side effect, and that includes
            // HasOptionsOfType and the GetFirst methods.
            if (options == null)
            {
                options = new List<VerifyOptions>();
                GetOptionsByType().Add(verificationType, options);
            }

            return options;
        }

        internal bool HasOptionsOfType(VerificationType obj)
        {
            List<VerifyOptions> list = GetOptionsForType(obj);
            return list != null && list.Count > 0;
        }

        internal VerifyOptions GetFirstTextOptions()
        {
            // Returns the earliest item of that type in Items order, or null when the index holds
            // none. The two methods below follow the same pattern.
            return !HasOptionsOfType(VerificationType.Text) ? null : GetOptionsForType(VerificationType.Text)[0];
        }

        internal VerifyOptions GetFirstImageOptions()
        {
            return !HasOptionsOfType(VerificationType.Image) ? null : GetOptionsForType(VerificationType.Image)[0];
        }

        internal VerifyOptions GetFirstDigitalOptions()
        {
            return !HasOptionsOfType(VerificationType.Digital) ? null : GetOptionsForType(VerificationType.Digital)[0];
        }

        internal VerifyOptions GetFirstOptions()
        {
            // First item regardless of type, or null for an empty collection.
            return Items.Count > 0 ? Items[0] : null;
        }

        /// <summary>
        /// Live list: adding or removing through it directly leaves the per-type index, flat list
        /// and page maximum stale until RebuildIndex is called. Add and Remove make that call
        /// themselves.
        /// </summary>
        public List<VerifyOptions> Items
        {
            get { return _items; }
        }

        private void SetItems(List<VerifyOptions> value)
        {
            _items = value;
        }

        public bool IsValid
        {
            get
            {
                // An empty collection counts as valid, and the loop stops at the first invalid
                // item.
                bool valid = true;
                foreach (VerifyOptions item in Items)
                {
                    if (!item.IsValid)
                    {
                        valid = false;
                        break;
                    }
                }

                return valid;
            }
        }

        /// <summary>
        /// Adds the specified options.
        /// </summary>
        /// <param name="options">The options.</param>
        public void Add(VerifyOptions options)
        {
            Items.Add(options);
            RebuildIndex();
        }

        /// <summary>
        /// Removes the specified options.
        /// </summary>
        /// <param name="options">The options.</param>
        public bool Remove(VerifyOptions options)
        {
            bool removed = false;
            // The rebuild runs only when the item was present. List.Remove takes out just the
            // first equal entry, so an item added twice needs two calls.
            if (Items.Contains(options))
            {
                removed = Items.Remove(options);
                RebuildIndex();
            }

            return removed;
        }

        internal static VerificationType GetVerificationType(VerifyOptions verifyOptions)
        {
            return verifyOptions.GetVerificationType();
        }

        internal void RebuildIndex()
        {
            // The maximum restarts at 0, so removing the item with the highest page lowers it on
            // the next rebuild.
            SetMaxPageNumber(0);

            // Clearing in place, rather than replacing, keeps every list handed out earlier in
            // use. Iterating all enum values also creates an empty list for each type.
            foreach (VerificationType type in Enum.GetValues(typeof (VerificationType)))
            {
                List<VerifyOptions> optionsList = GetOptionsForType(type);
                if (optionsList != null)
                    optionsList.Clear();
            }

            SetAllItems(new List<Object>());

            foreach (var options in Items)
            {
                // A null DocumentPageNumber compares false in this lifted comparison and is
                // skipped. Pages 3, null and 5 leave the maximum at 5.
                if (options.DocumentPageNumber > GetMaxPageNumber())
                    SetMaxPageNumber((int) options.DocumentPageNumber);
                VerificationType type = GetVerificationType(options);
                List<VerifyOptions> verifyOptions = GetOptionsForType(type);
                if (verifyOptions != null)
                {
                    verifyOptions.Add(options);
                }

                // The type lists and the flat list both keep the same relative order as Items.
                GetAllItems().Add(options);
            }
        }

        internal List<VerifyOptions> GetOptionsForSignatureType(SignatureType signatureType)
        {
            List<VerifyOptions> list = null;
            // Only Text, Image and Digital have a mapping here. Any other signature type is passed
            // to SignatureErrors.ThrowNotImplemented as an argument, and null is returned if that
            // call comes back.
            switch (signatureType)
            {
                case SignatureType.Text:
                    list = GetTextOptions();
                    break;
                case SignatureType.Image:
                    list = GetImageOptions();
                    break;
                case SignatureType.Digital:
                    list = GetDigitalOptions();
                    break;
                default:
                    SignatureErrors.ThrowNotImplemented(StringDecryptor.GetString(-2029199955), new object[] { signatureType });
                    break;
            }
            return list;
        }

        internal int CountOptionsOnPage(int pageNumber)
        {
            // Sums, over all items, the number of pages each item resolves for pageNumber. For
            // example, items resolving 2 and 3 pages give 5, even when both name the same page.
            int result = 0;

            // loop through all options
            foreach (var options in Items)
            {
                // add for each option
                result += options.GetPageNumbers(pageNumber).Count;
            }

            return result;
        }

        /// <summary>
        /// Virtual so a derived collection can change the reset. The base version calls ResetState
        /// on each item in Items order.
        /// </summary>
        internal virtual void ResetAllPages()
        {
            // loop throuch all options objects
            foreach (var options in Items)
            {
                options.ResetState();
            }
        }

        /// <summary>
        /// The new collection builds its own list and index but shares the same option objects, and
        /// its config is left unset.
        /// </summary>
        public object Clone()
        {
            // just clone list: deep copying of every value in it is pointless.
            return new VerifyOptionsCollection(Items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<VerifyOptions> GetEnumerator()
        {
            // Enumerates Items directly, so calling Add or Remove, or editing Items, inside a
            // foreach makes List<T> throw InvalidOperationException on the next step.
            return Items.GetEnumerator();
        }
    }
}
