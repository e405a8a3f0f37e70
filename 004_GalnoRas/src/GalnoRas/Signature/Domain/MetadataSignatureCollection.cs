using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Collection of metadata signatures.
    /// </summary>
    [ComVisible(false)]
    public class MetadataSignatureCollection : IEnumerable<MetadataSignature>, ICloneable
    {
        /// <summary>
        /// The map and the list are kept holding the same signatures. The map gives lookup by name
        /// and keeps names unique; the list keeps insertion order for indexing and enumeration.
        /// Every change must update both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, MetadataSignature> itemsMap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<MetadataSignature> itemsList;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataSignatureCollection"/> class.
        /// </summary>
        public MetadataSignatureCollection()
        {
            this.itemsMap = new Dictionary<string, MetadataSignature>();
            this.itemsList = new List<MetadataSignature>();
        }

        /// <summary>
        /// Gets the metadata signature with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Returns the metadata signature.</returns>
        public MetadataSignature this[string name]
        {
            // Unlike the integer indexer, an unknown name throws KeyNotFoundException from the
            // dictionary, and a null name throws ArgumentNullException.
            get { return ItemsMap[name]; }
        }

        /// <summary>
        /// Gets the metadata signature at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>
        /// Returns metadata signature at the specified index or null if there
        /// there is no metadata signature at the specified index.
        /// </returns>
        public MetadataSignature this[int index] {
            // An out-of-range index returns null instead of throwing.
            get { return index >= 0 && index < Count ? ItemsList[index] : null; }
        }

        /// <summary>
        /// Gets the number of metadata signatures contained in the collection.
        /// </summary>
        public int Count {
            get { return ItemsMap.Count; }
        }

        /// <summary>
        /// Removes all metadata signatures from the collection.
        /// </summary>
        public void Clear()
        {
            ItemsMap.Clear();
            ItemsList.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains a metadata signature with the specified name.
        /// </summary>
        /// <param name="name">The name of the metadata signature to verify.</param>
        /// <returns>
        /// Returns true if collection contains a metadata signature with the specified name,
        /// otherwise returns false.
        /// To get a metadata signature with specified index use <see cref="IndexOf"/> method.
        /// </returns>
        public bool Contains(string name)
        {
            // A null name throws ArgumentNullException from the dictionary. Remove guards against
            // this; Contains and IndexOf do not.
            return ItemsMap.ContainsKey(name);
        }

        /// <summary>
        /// Returns an index of metadata signature in the collection with the specified name.
        /// </summary>
        /// <param name="name">The name of the metadata signature to search for.</param>
        /// <returns>
        /// Returns an index of metadata signature in the collection with the specified name.
        /// Returns -1 if collection doesn't contains metadata signature with the specified name.
        /// </returns>
        public int IndexOf(string name)
        {
            var index = -1;
            if (Contains(name))
            {
                // get metadata signature with the specified name
                MetadataSignature metadataSignature = ItemsMap[name];
                // try to get metadata signature with the specified name
                if (metadataSignature != null)
                {
                    // List.IndexOf compares with the overridden Equals of MetadataSignature, not
                    // by reference.
                    index = ItemsList.IndexOf(metadataSignature);
                }
            }
            return index;
        }

        /// <summary>
        /// Removes metadata signature with the specified name.
        /// Does nothing if metadata signature with the specified name doesn't exist.
        /// </summary>
        /// <param name="name">The name of the signature to remove.</param>
        /// <returns>
        /// True if metadata signature have been removed successfully, false
        /// if metadata signature with the specified name doesn't exist or
        /// metadata signature have not been removed due to another error.
        /// </returns>
        public bool Remove(string name)
        {
            // Null or empty names return false without touching either store.
            var isRemoved = !string.IsNullOrEmpty(name) && ItemsMap.ContainsKey(name);
            if (isRemoved)
            {
                // get metadata signature with the specified name
                MetadataSignature metadataSignature = ItemsMap[name];
                // try to get metadata signature with the specified name
                if (metadataSignature != null)
                {
                    ItemsList.Remove(metadataSignature);
                }

                isRemoved = ItemsMap.Remove(name);
            }

            return isRemoved;
        }

        /// <summary>
        /// Removes metadata signature at the specified index.
        /// Does nothing if index is out of range.
        /// </summary>
        /// <param name="index">The signature index.</param>
        /// <returns>
        /// True if metadata signature has been removed successfully, false
        /// if index is out of range or metadata signature at the specified index
        /// doesn't have been removed due to another error.
        /// </returns>
        public bool RemoveAt(int index)
        {
            var isRemoved = index >= 0 && index < ItemsList.Count;
            if (isRemoved)
            {
                // get metadata signature at the specified index
                MetadataSignature metadataSignature = ItemsList[index];
                // try to get metadata signature at the specified index
                if (metadataSignature != null)
                {
                    ItemsList.Remove(metadataSignature);
                    // The map entry is found by the signature's current Name, so this relies on
                    // Name being the key it was added under.
                    isRemoved = ItemsMap.Remove(metadataSignature.Name);
                }
            }

            return isRemoved;
        }

        /// <summary>
        /// Adds metadata signature to the collection.
        /// </summary>
        /// <param name="signature">The signature to add.</param>
        public void Add(MetadataSignature signature)
        {
            // There must not be signatures with this name
            if (Contains(signature.Name))
            {
                // If ReportError returns, Dictionary.Add below throws ArgumentException for the
                // duplicate before the list is touched, so map and list stay in step. A null
                // signature fails earlier, at signature.Name.
                ErrorReporter2.ReportError(signature.GetSettings(), "GALNORAS.SIGNATURE.METADATA.VALIDATION.NAMENOTUNIQUE",
                    new object[] { signature.Name });
            }

            // The map is updated before the list, so a rejected key leaves both unchanged.
            ItemsMap.Add(signature.Name, signature);
            ItemsList.Add(signature);
        }

        /// <summary>
        /// Adds range of metadata signatures.
        /// </summary>
        /// <param name="signatures">The signatures to add.</param>
        public void AddRange(IEnumerable<MetadataSignature> signatures)
        {
            // Null entries are skipped. A duplicate name stops the loop at Add, and entries added
            // before it stay in the collection.
            MetadataSignature metadataSignature = default(MetadataSignature);
            // iterate signatures
            foreach (var signature in signatures)
            {
                // get metadata signature
                metadataSignature = signature;
                // try to get metadata signature
                if (metadataSignature != null)
                {
                    // add metadata signature       
                    Add(metadataSignature);
                }
            }
        }

        /// <summary>
        /// Returns a shallow copy of metadata signatures collection with all metadata signatures.
        /// </summary>
        /// <returns>Shallow copy of the metadata signatures collection.</returns>
        public object Clone()
        {
            MetadataSignatureCollection metadataSignatureCollection = new MetadataSignatureCollection();
            MetadataSignature metadataSignature = default(MetadataSignature);
            foreach (var signature in ItemsList)
            {
                // Each item is copied through its own Clone. Items whose copy is null, or is not a
                // MetadataSignature, are left out.
                metadataSignature = signature.Clone() as MetadataSignature;
                if (metadataSignature != null)
                {
                    metadataSignatureCollection.Add(metadataSignature);
                }
            }

            return metadataSignatureCollection;
        }

        /// <summary>
        /// Returns an enumerator that allows to iterate collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that allows to iterate collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate the collection.</returns>
        public IEnumerator<MetadataSignature> GetEnumerator()
        {
            // Enumerates in insertion order. Changing the collection during enumeration makes the
            // list's enumerator throw InvalidOperationException.
            return (IEnumerator<MetadataSignature>)ItemsList.GetEnumerator();
        }

        /// <summary>
        /// Gets the items map.
        /// </summary>
        /// <value>The items map.</value>
        protected Dictionary<string, MetadataSignature> ItemsMap {
            get { return this.itemsMap; }
            private set { this.itemsMap = value; }
        }

        /// <summary>
        /// Gets the items list.
        /// </summary>
        /// <value>The items list.</value>
        protected List<MetadataSignature> ItemsList
        {
            get { return this.itemsList; }
            private set { this.itemsList = value; }
        }

        /// <summary>
        /// Converting metadata signatures.
        /// </summary>
        /// <returns>The list newly converted settings.</returns>
        internal List<BaseSignature> GetBaseSignatures()
        {
            // A new list is returned on every call, holding the same signature instances in
            // insertion order.
            List<BaseSignature> result = new List<BaseSignature>();
            BaseSignature backValueBase = default(BaseSignature);
            foreach (MetadataSignature backValue in ItemsList)
            {
                backValueBase = (BaseSignature)backValue;
                result.Add(backValueBase);
            }

            return result;
        }
    }
}
