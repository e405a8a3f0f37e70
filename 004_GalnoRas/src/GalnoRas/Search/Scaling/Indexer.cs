using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Dictionaries;

namespace GalnoRas.Search.Scaling
{
    /// <summary>
    /// This class provides rights for scaling index. Allows to manage documents on scaled index.
    /// </summary>
    [ComVisible(false)]
    public sealed class Indexer
    {
        /// <summary>
        /// Every public member forwards to this core, so shard selection and storage behaviour live
        /// in the core rather than here.
        /// </summary>
        readonly IndexingNode core;

        /// <summary>
        /// Internal, so callers get an Indexer only from inside the library and never wrap an
        /// arbitrary core themselves.
        /// </summary>
        internal Indexer(IndexingNode core)
        {
            this.core = core;
        }

        /// <summary>
        /// Adds documents to index.
        /// </summary>
        /// <param name="documents">Collection of documents</param>
        /// <param name="passwords">List of passwords (can be empty list)</param>
        /// <param name="options">Indexing options</param>
        public void Add(Document[] documents, string[] passwords, IndexingOptions options)
        {
            // The configuration check runs before the core call, so a configuration it rejects
            // stops the call before any document is indexed.
            SearchRuntimeHelper.EnsureConfigurationAllowed(core.GetConfiguration());
            core.IndexDocuments(documents, passwords, options);
        }

        /// <summary>
        /// Add extracted data to index
        /// </summary>
        /// <param name="data">Extracted data</param>
        /// <param name="options">Indexing options</param>
        public void Add(GalnoRas.Search.Common.ExtractedData[] data, GalnoRas.Search.Options.IndexingOptions options)
        {
            // Same ordering as the document overload: check the configuration first, then index
            // the extracted data.
            SearchRuntimeHelper.EnsureConfigurationAllowed(core.GetConfiguration());
            core.IndexExtractedData(data, options);
        }

        /// <summary>
        /// Deletes documents from index
        /// </summary>
        /// <param name="documentKeys">Array of document keys</param>
        /// <param name="options">Delete options</param>
        public void Delete(string[] documentKeys, DeleteOptions options)
        {
            // The check precedes deletion, so a rejected configuration leaves the index unchanged.
            SearchRuntimeHelper.EnsureConfigurationAllowed(core.GetConfiguration());
            core.DeleteDocuments(documentKeys, options);
        }

        /// <summary>
        /// Optimize an index by deleting unused and deleted documents.
        /// </summary>
        /// <param name="options">Optimize options</param>
        public void Optimize(OptimizeOptions options)
        {
            // The check precedes optimization for the same reason as Add and Delete.
            SearchRuntimeHelper.EnsureConfigurationAllowed(core.GetConfiguration());
            core.Optimize(options);
        }

        /// <summary>
        /// Synchronize the given scaled index with an actual documents directory. Missing documents are
        /// deleted, changed since last indexing are reindexed. Only file system indexes can be synchronized.
        /// Remote indexes, scaling indexes and memory indexes cannot be synchronized because their content
        /// is isolated in internal data structure.
        /// </summary>
        /// <param name="options">Synchronize options</param>
        public void Synchronize(SynchronizeOptions options)
        {
            // No configuration check is made here; the options go straight to the core.
            core.Synchronize(options);
        }

        /// <summary>
        /// Adds or change index attributes.
        /// </summary>
        /// <param name="batch">Attribute changes</param>
        /// <param name="options">Change attribute options</param>
        public void ChangeAttributes(AttributeChangeBatch batch, ChangeAttributesOptions options)
        {
            // No configuration check is made here; the batch and options go straight to the core.
            core.ChangeAttributes(batch, options);
        }

        /// <summary>
        /// Gets array of attributes stored in the index to which the given document belongs.
        /// </summary>
        /// <param name="documentKey">Document key</param>
        public string[] GetAttributes(string documentKey)
        {
            // Returns exactly what the core gives for this key from GetDocumentTerms.
            return core.GetDocumentTerms(documentKey);
        }

        /// <summary>
        /// Gets scaling index dictionary object.
        /// </summary>
        /// <param name="dictionaryType">Type of dictionary object to get</param>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public DictionaryBase GetDictionary(DictionaryType dictionaryType, int shardIndex)
        {
            // The shard index is passed through unchanged, so any range check on it is left to the
            // core.
            return core.GetDictionary(dictionaryType, shardIndex);
        }

        /// <summary>
        /// Gets scaling index alphabet dictionary object from the specified shard. Alphabet must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index alphabet
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public Alphabet GetAlphabet(int shardIndex)
        {
            // The explicit cast throws InvalidCastException if the shard returns a dictionary of
            // another type; a null result passes through as null.
            return (Alphabet)core.GetDictionary(DictionaryType.Alphabet, shardIndex);
        }

        /// <summary>
        /// Gets scaling index alias dictionary object from the specified shard. Alias dictionary must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index alias dictionary
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public AliasDictionary GetAliasDictionary(int shardIndex)
        {
            return (AliasDictionary)core.GetDictionary(DictionaryType.Alias, shardIndex);
        }

        /// <summary>
        /// Gets scaling index character replacement dictionary object from the specified shard. Character replacement
        /// dictionary must be equal for all shards. It is stored in every index shard to be able to reconstruct scaling
        /// index character replacement dictionary if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public CharacterReplacementDictionary GetCharacterReplacementDictionary(int shardIndex)
        {
            return (CharacterReplacementDictionary)core.GetDictionary(DictionaryType.CharacterReplacement, shardIndex);
        }

        /// <summary>
        /// Gets scaling index synonym dictionary object from the specified shard. Synonym dictionary must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index synonym dictionary
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public SynonymDictionary GetSynonymDictionary(int shardIndex)
        {
            return (SynonymDictionary)core.GetDictionary(DictionaryType.Synonym, shardIndex);
        }

        /// <summary>
        /// Gets scaling index homophone dictionary object from the specified shard. Homophone dictionary must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index homophone dictionary
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public HomophoneDictionary GetHomophoneDictionary(int shardIndex)
        {
            return (HomophoneDictionary)core.GetDictionary(DictionaryType.Homophone, shardIndex);
        }

        /// <summary>
        /// Gets scaling index spelling corrector object from the specified shard. Spelling corrector dictionary must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index spelling corrector dictionary
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        public SpellingCorrector GetSpellingCorrector(int shardIndex)
        {
            return (SpellingCorrector)core.GetDictionary(DictionaryType.SpellingCorrector, shardIndex);
        }

        /// <summary>
        /// Gets scaling index stop word dictionary object from the specified shard. Stop word dictionary must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index stop word dictionary
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public StopWordDictionary GetStopWordDictionary(int shardIndex)
        {
            return (StopWordDictionary)core.GetDictionary(DictionaryType.StopWord, shardIndex);
        }

        /// <summary>
        /// Gets scaling index password dictionary object from the specified shard. Password dictionary must be equal
        /// for all shards. It is stored in every index shard to be able to reconstruct scaling index password dictionary
        /// if some shard is not accessible.
        /// </summary>
        /// <param name="shardIndex">Index of shard which contains required dictionary</param>
        /// <returns>Dictionary object</returns>
        public PasswordDictionary GetPasswordDictionary(int shardIndex)
        {
            return (PasswordDictionary)core.GetDictionary(DictionaryType.Password, shardIndex);
        }

        /// <summary>
        /// Sets scaling index dictionary object to concrete shard.
        /// </summary>
        /// <param name="dictionary">Dictionary object</param>
        /// <param name="shardIndex">Index of shard which to which shard dictionary must be set</param>
        public void SetDictionary(DictionaryBase dictionary, int shardIndex)
        {
            // Writes to one shard only. Since these dictionaries must be equal on all shards, the
            // other shards stay out of step until each is set too.
            core.SaveDictionary(dictionary, shardIndex);
        }

        /// <summary>
        /// Sets scaling index dictionary object.
        /// </summary>
        /// <param name="dictionary">Dictionary object</param>
        public void SetDictionary(DictionaryBase dictionary)
        {
            // Writes the same dictionary to every shard, which keeps the required equality across
            // shards in one call.
            core.SaveDictionaryToAllIndexes(dictionary);
        }

        /// <summary>
        /// Deletes all data from all index elements. End result is index with zero documents.
        /// </summary>
        public void DeleteAllData()
        {
            // Forwards to the core's ReindexAll; no configuration check is made first.
            core.ReindexAll();
        }
    }
}
