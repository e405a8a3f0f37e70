using System;
using System.Collections.Generic;
using System.Collections;

namespace GalnoRas.Parser.Extractors.Metadata
{
    /// <summary>
    /// Represents collection of metadata extracted from file.
    /// </summary>    
    /// <example>
    /// <para><strong>The following example shows how to receive metadata.</strong></para>
    /// <code language="c#">
    /// <![CDATA[
    /// using GalnoRas.Parser.Extractors.Metadata;
    ///    
    /// string filePath = "example.doc";
    /// PdfMetadataExtractor metadataExtractor = new PdfMetadataExtractor();
    ///    
    /// MetadataCollection metadata = metadataExtractor.ExtractMetadata(filePath);
    /// if (metadata != null && metadata.IsEmpty == false)
    /// {
    ///    foreach (KeyValuePair<string, string> metadataItem in metadata)
    ///        Console.WriteLine("Metadata Item: {0}, {1}", metadataItem.Key, metadataItem.Value);
    /// }
    /// ]]>
    /// </code>
    /// </example>
    public sealed class MetadataCollection : IEnumerable<KeyValuePair<string, string>>
    {
        #region Data

        /// <summary>
        /// Holds only non-empty values. The setter removes a key instead of storing null or an
        /// empty string.
        /// </summary>
        private readonly Dictionary<string, string> data;
        #endregion

        #region Class Constructor

        /// <summary>
        /// Initializes a new instance of the MetadataCollection class.
        /// </summary>
        public MetadataCollection()
        {
            this.data = new Dictionary<string, string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether collection of metadata is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.data.Count == 0; }
        }

        /// <summary>
        /// Gets a collection containing all keys.
        /// </summary>
        public ICollection<string> Keys
        {
            // This is the dictionary's live key view, not a copy. Later sets and removals show up
            // in it.
            get { return this.data.Keys; }
        }

        /// <summary>
        /// Gets or sets the value for specified key.
        /// </summary>
        /// 
        /// <param name="key">Metadata key.</param>
        /// <exception cref="ArgumentNullException">
        /// The parameter is null.
        /// </exception>
        ///  
        /// <returns>Metadata value.</returns>
        public string this[string key]
        {
            get
            {
                if (key == null)
                    throw new ArgumentNullException("key");

                // A missing key gives null rather than an exception. Since empty values are never
                // stored, null always means the key is absent.
                if (this.data.ContainsKey(key))
                    return this.data[key];

                return null;
            }
            set
            {
                if (key == null)
                    throw new ArgumentNullException("key");

                // Once the limit is reached, every set is ignored. That includes overwriting an
                // existing key and removing a key with an empty value.
                if (Utils.IsLimitReached(this.data.Count))
                    return;

                // Assigning null or an empty string removes the key. Extractors can therefore
                // assign optional properties without checking them first.
                if (string.IsNullOrEmpty(value))
                {
                    this.data.Remove(key);
                    return;
                }
                this.data[key] = value;
            }
        }

        #endregion

        #region API methods

        /// <summary>
        /// Determines whether a specified key is present in the collection.
        /// </summary>
        /// 
        /// <param name="key">Metadata key.</param>      
        /// 
        /// <returns>true if key is present in collection; otherwise, false.</returns>
        public bool ContainsKey(string key)
        {
            // Unlike the indexer, this has no null guard of its own. A null key gets the
            // dictionary's ArgumentNullException.
            return this.data.ContainsKey(key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,string>> Members

        /// <summary>
        /// Gets an enumerator for the collection.
        /// </summary>
        /// 
        /// <returns>Enumerator instance.</returns>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return this.data.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets an enumerator for the collection.
        /// </summary>
        /// 
        /// <returns>Enumerator instance.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
