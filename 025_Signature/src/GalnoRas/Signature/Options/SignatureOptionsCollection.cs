using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Collection of signature options
    /// </summary>
    public class SignatureOptionsCollection : ICloneable, IEnumerable<SignOptions>
    {
        #region Fields

        /// <summary>
        /// Per-kind buckets derived from Items. RebuildIndex clears and refills them, so Items is
        /// the source of truth.
        /// </summary>
        private Dictionary<SignatureType, List<SignOptions>> mOptionsList;//new options instances are added here

        /// <summary>
        /// Holds the same options as Items, in the same order. RebuildIndex replaces it with a new
        /// list each time.
        /// </summary>
        private List<object> mCloneListWithDigital;
        private SignatureConfig config;
        /// <summary>
        /// Highest DocumentPageNumber among Items, or 0 when the collection is empty.
        /// </summary>
        private int mSignaturesMaxPage;

        private List<SignOptions> mListOfSign;
        #endregion

        #region Constructor

        /// <summary>
        /// Create instance of SignatureOptionsCollection
        /// </summary>
        public SignatureOptionsCollection()
        {
            this.SetOptionsByType(new Dictionary<SignatureType, List<SignOptions>>());
            this.mListOfSign = new List<SignOptions>();
            this.SetTrackedItems(new List<object>());
            this.SetSignaturesMaxPage(0);
        }

        /// <summary>
        /// Create instance of SignatureOptionsCollection
        /// </summary>
        /// <param name="options">Options to sign</param>
        public SignatureOptionsCollection(SignOptions options)
            : this()
        {
            // The options are added without Add's duplicate check. A null entry makes RebuildIndex
            // throw, because it reads DocumentPageNumber.
            this.Items.Add(options);
            this.RebuildIndex();
        }

        /// <summary>
        /// Create instance of SignatureOptionsCollection
        /// </summary>
        /// <param name="items">List of options to sign</param>
        public SignatureOptionsCollection(List<SignOptions> items)
            : this()
        {
            // The entries are copied into Items, so later changes to the passed list do not affect
            // this collection. Duplicates are kept.
            this.Items.AddRange(items);
            this.RebuildIndex();
        }

        #endregion

        #region Properties of list

        /// <summary>
        /// Get list of texts to sign
        /// </summary>
        internal List<SignOptions> GetTextOptions()
        {
            return this.GetOptionsOfType(SignatureType.Text);
        }
        /// <summary>
        /// Get list of images to sign
        /// </summary>
        internal List<SignOptions> GetImageOptions()
        {
            return this.GetOptionsOfType(SignatureType.Image);
        }
        /// <summary>
        /// Get list of barcodes to sign
        /// </summary>
        internal List<SignOptions> GetBarcodeOptions()
        {
            return this.GetOptionsOfType(SignatureType.Barcode);
        }
        /// <summary>
        /// Get list of QR codes to sign
        /// </summary>
        internal List<SignOptions> GetQRCodeOptions()
        {
            return this.GetOptionsOfType(SignatureType.QRCode);
        }
        /// <summary>
        /// Get list of stamp to sign
        /// </summary>
        internal List<SignOptions> GetStampOptions()
        {
            return this.GetOptionsOfType(SignatureType.Stamp);
        }
        /// <summary>
        /// Get list of digitals to sign
        /// </summary>
        internal List<SignOptions> GetDigitalOptions()
        {
            return this.GetOptionsOfType(SignatureType.Digital);
        }
        /// <summary>
        /// Get list of options to sign
        /// </summary>
        internal Dictionary<SignatureType, List<SignOptions>> GetOptionsByType()
        {
            return this.mOptionsList;
        }
        /// <summary>
        /// Set list of options to sign
        /// </summary>
        internal void SetOptionsByType(Dictionary<SignatureType, List<SignOptions>> value)
        {
            this.mOptionsList = value;
        }
        /// <summary>
        /// Get list of tracked options
        /// </summary>
        internal List<object> GetTrackedItems()
        {
            return this.mCloneListWithDigital;
        }
        /// <summary>
        /// Set list of tracked options
        /// </summary>
        internal void SetTrackedItems(List<object> value)
        {
            this.mCloneListWithDigital = value;
        }
        /// <summary>
        /// Get peofile of configuration
        /// </summary>
        internal SignatureConfig GetConfig()
        {
            return this.config;
        }
        /// <summary>
        /// Set peofile of configuration
        /// </summary>
        internal void SetConfig(SignatureConfig value)
        {
            this.config = value;
            // Only items with no config receive this one; items that already have a config keep
            // theirs. Items added later do not receive it from here.
            foreach (SignOptions item in this.Items)
            {
                if (item.GetSignatureConfig() == null)
                {
                    item.SetSignatureConfig(this.config);
                }
            }
        }
        /// <summary>
        /// Get list by type of signature
        /// </summary>
        /// <param name="signatureType">Type of signature</param>
        internal List<SignOptions> GetOptionsOfType(SignatureType signatureType)
        {
            List<SignOptions> items = null;
            // A missing key gets a new empty list stored under it. The result is therefore never
            // null, and a lookup can add a dictionary entry.
            if (this.GetOptionsByType().ContainsKey(signatureType))
            {
                items = this.GetOptionsByType()[signatureType];
            }
            if (items == null)
            {
                items = new List<SignOptions>();
                this.GetOptionsByType().Add(signatureType, items);
            }
            return items;
        }
        /// <summary>
        /// Check whether type of signature is contained in the collection
        /// </summary>
        /// <param name="signatureType">Type of signature</param>
        internal bool HasOptionsOfType(SignatureType signatureType)
        {
            // Asking about a kind creates its empty bucket as a side effect.
            List<SignOptions> items = this.GetOptionsOfType(signatureType);
            return items != null && items.Count > 0;
        }
        /// <summary>
        /// Get max page of options
        /// </summary>
        internal int GetMaxPageNumber()
        {
            return this.mSignaturesMaxPage;
        }
        private void SetSignaturesMaxPage(int value)
        {
            this.mSignaturesMaxPage = value;
        }
        /// <summary>
        /// Get first text options
        /// </summary>
        internal SignOptions GetFirstTextOptions()
        {
            if (this.HasOptionsOfType(SignatureType.Text))
            {
                // This is the first text option in Items order.
                return this.GetTextOptions()[0];
            }
            return null;
        }

        /// <summary>
        /// Get first image options
        /// </summary>
        internal SignOptions GetFirstImageOptions()
        {
            if (this.HasOptionsOfType(SignatureType.Image))
            {
                return this.GetImageOptions()[0];
            }
            return null;
        }

        internal SignOptions GetFirstDigitalOptions()
        {
            if (this.HasOptionsOfType(SignatureType.Digital))
            {
                return this.GetDigitalOptions()[0];
            }
            return null;
        }

        internal SignOptions GetFirstOptions()
        {
            if (this.Items.Count > 0)
            {
                return this.Items[0];
            }
            return null;
        }
        /// <summary>
        /// Get list of signatures
        /// </summary>
        public List<SignOptions> Items
        {
            // The list is exposed for direct changes. Editing it without Add or Remove leaves the
            // buckets and the max page stale until the next RebuildIndex.
            get { return this.mListOfSign; }
        }
        /// <summary>
        /// Add signature
        /// </summary>
        /// <param name="options">SignOptions</param>
        public void Add(SignOptions options)
        {
            // Duplicates are skipped. Each addition rebuilds the whole index, so every Add costs
            // time proportional to the collection size.
            if (!this.Items.Contains(options))
            {
                this.Items.Add(options);
                this.RebuildIndex();
            }
        }
        /// <summary>
        /// Remove signature
        /// </summary>
        /// <param name="options">SignOptions</param>
        public bool Remove(SignOptions options)
        {
            bool result = false;
            // Removing an option that is not present returns false and does not rebuild the index.
            if (this.Items.Contains(options))
            {
                result = this.Items.Remove(options);
                this.RebuildIndex();
            }
            return result;
        }
        /// <summary>
        /// Get type of signature options
        /// </summary>
        /// <param name="options">SignOptions</param>
        internal static SignatureType GetSignatureType(SignOptions options)
        {
            SignatureType signatureType = SignatureType.Unknown;
            // Checks run in this order and the first match wins. A type that derives from a
            // later-listed base is filed under the earlier kind, so reordering can move options
            // between buckets. Options matching none are filed as Unknown.
            if (options is SignDigitalOptions)
            {
                signatureType = SignatureType.Digital;
            }
            else if (options is BarcodeSignOptions)
            {
                signatureType = SignatureType.Barcode;
            }
            else if (options is QRCodeSignOptions)
            {
                signatureType = SignatureType.QRCode;
            }
            else if (options is StampSignOptions)
            {
                signatureType = SignatureType.Stamp;
            }
            else if (options is SignImageOptions)
            {
                signatureType = SignatureType.Image;
            }
            else if (options is SignTextOptions)
            {
                signatureType = SignatureType.Text;
            }
            return signatureType;
        }
        /// <summary>
        /// Create the collections of signature
        /// </summary>
        internal void RebuildIndex()
        {
            this.SetSignaturesMaxPage(0);
            // Buckets are cleared in place, so a list obtained earlier from GetOptionsOfType stays
            // the same instance and sees the refill. Enum.GetValues includes Unknown.
            foreach (SignatureType item in Enum.GetValues(typeof(SignatureType)))
            {
                List<SignOptions> listByKey = this.GetOptionsOfType(item);
                if (listByKey != null)
                {
                    listByKey.Clear();
                }
            }
            // The tracked list is replaced, not cleared. A reference taken before this call keeps
            // the old contents.
            this.SetTrackedItems(new List<object>());
            //create collections
            foreach (SignOptions options in this.Items)
            {
                // The max page comes from DocumentPageNumber alone; SignAllPages and PagesSetup
                // are not considered.
                if (options.DocumentPageNumber > this.GetMaxPageNumber())
                {
                    this.SetSignaturesMaxPage(options.DocumentPageNumber);
                }
                SignatureType type = GetSignatureType(options);
                List<SignOptions> items = this.GetOptionsOfType(type);
                if (items != null)
                {
                    items.Add(options);
                }
                this.GetTrackedItems().Add(options);
            }
        }

        internal virtual void ClearAllResources()
        {
            foreach (SignOptions item in this.Items)
            {
                item.ClearResources();
            }
        }
        /// <summary>
        /// Validate the signature options
        /// </summary>
        internal virtual void ValidateAll()
        {
            foreach (SignOptions item in this.Items)
            {
                item.ValidateOptions();
            }
        }

        /// <summary>
        /// Check whether collection contains options other than digital ones
        /// </summary>
        internal bool HasNonDigitalOptions()
        {
            // This depends on the index being current. Options of Unknown kind count as
            // non-digital.
            return (GetDigitalOptions().Count < Items.Count);
        }
        /// <summary>
        /// Check whether collection contains image digital signature
        /// </summary>
        internal bool HasDigitalAppearanceOption()
        {
            bool result = false;

            foreach (SignOptions item in GetDigitalOptions())
            {
                if (item is SignImageOptions && ((item as SignImageOptions).HasDigitalAppearance()))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Check whether collection contains digital signature data
        /// </summary>
        internal bool HasDigitalData()
        {
            bool result = false;
            if (HasOptionsOfType(SignatureType.Digital))
            {
                foreach (SignOptions item in GetDigitalOptions())
                {
                    // The Digital bucket holds only SignDigitalOptions instances, because
                    // GetSignatureType files nothing else there.
                    if((item as SignDigitalOptions).HasDigitalData())
                    {
                        result = true; 
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Clone the collection when it contains digital data
        /// </summary>
        internal SignatureOptionsCollection GetWritableCopy()
        {
            SignatureOptionsCollection result = this;
            // A clone is made only when there is digital data. It shares the same SignOptions
            // instances and does not carry over the config.
            if (HasDigitalData()) { result = (SignatureOptionsCollection)this.Clone(); }

            return result;
        }
        /// <summary>
        /// Get count of signatures
        /// </summary>
        internal int CountPages(int imagesCount)
        {
            int result = 0;
            foreach (var item in this.Items)
            {
                // Every item's GetPageNumbers must return a list, because the base SignOptions
                // version returns null and Count is read directly here.
                result += item.GetPageNumbers(imagesCount).Count;
            }
            return result;
        }
        #endregion

        #region Implementation of ICloneable
        /// <summary>
        /// Clone the current instance of SignatureOptionsCollection
        /// </summary>
        public object Clone()
        {
            // This is a shallow copy: new lists and index, but the same option objects.
            return new SignatureOptionsCollection(this.Items);
        }
        #endregion

        #region IEnumerable methods

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Get the enumerator
        /// </summary>
        public IEnumerator<SignOptions> GetEnumerator()
        {
            // The List<T> enumerator is boxed and cast, which works because it implements
            // IEnumerator<T>. Changing Items while enumerating throws InvalidOperationException.
            return (IEnumerator<SignOptions>)Items.GetEnumerator();
        }

        #endregion
    }
}
