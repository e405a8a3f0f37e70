using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors.Metadata
{
    /// <summary>
    /// Container for storing metadata information.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class MetadataCollection : IEnumerable<KeyValuePair<string, string>>
    {
        /// <summary>
        /// Keys are compared with the default ordinal string comparer, so lookups are
        /// case-sensitive.
        /// </summary>
        private readonly Dictionary<string, string> innerMetadataContainer;

        /// <summary>
        /// Initializes a new instance of the MetadataCollection class.
        /// </summary>
        public MetadataCollection()
        {
            innerMetadataContainer = new Dictionary<string, string>();
        }

        /// <summary>
        /// Return a value indicating whether this metadata container is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return innerMetadataContainer.Count == 0; }
        }

        /// <summary>
        /// Returns a collection with the keys of the elements in this <see cref="MetadataCollection"/> instance.
        /// </summary>
        public System.Collections.Generic.ICollection<string> Keys
        {
            get
            {
                return innerMetadataContainer.Keys;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="string"/> with the specified key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                if (key == null)
                    throw new System.ArgumentNullException(nameof(key));

                // A missing key returns null instead of throwing, matching how empty values are
                // never stored.
                return innerMetadataContainer.ContainsKey(key) ? innerMetadataContainer[key] : null;
            }
            set
            {
                if (key == null)
                    throw new System.ArgumentNullException(nameof(key));

                if (Inner.Util.StringIsMissing(innerMetadataContainer.Count))
                    return;

                // Assigning null or an empty string deletes the key, so the collection never holds
                // empty values and IsEmpty reflects only real data.
                if (string.IsNullOrEmpty(value))
                    innerMetadataContainer.Remove(key);
                else
                    innerMetadataContainer[key] = value;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="MetadataCollection"/> instance contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="MetadataCollection"/> instance.</param>
        /// <returns>true if the key is present; otherwise, false.</returns>
        public bool ContainsKey(string key)
        {
            // Unlike the indexer, a null key is not checked here, and Dictionary throws
            // ArgumentNullException for it.
            return innerMetadataContainer.ContainsKey(key);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="MetadataCollection"/> instance.
        /// </summary>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return innerMetadataContainer.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="MetadataCollection"/> instance.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
