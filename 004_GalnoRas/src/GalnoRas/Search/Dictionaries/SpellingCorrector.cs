namespace GalnoRas.Search.Dictionaries
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a spelling corrector dictionary that can be used for fuzzy search.
    /// </summary>
    [ComVisible(false)]
    public class SpellingCorrector : DictionaryBase
    {
        /// <summary>
        /// The trie is replaced wholesale by Load, LoadDefault and CopyFrom, so other members read
        /// it through GetIndex and never keep a reference of their own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompactTrie handle = new CompactTrie();

        /// <summary>
        /// Initializes a new instance of the <see cref="SpellingCorrector"/> class and loads the default dictionary or the specified dictionary file.
        /// </summary>
        /// <remarks>
        /// Normally only one instance of the SpellingCorrector class is required for GalnoRas.Search.
        /// You may create more than one instance of the class if needed.
        /// </remarks>
        /// <param name="filePath">The file path to a dictionary file. Can be set to <c>null</c> or <see cref="string.Empty"/> to make the default dictionary.</param>
        /// <param name="parallelSave">True to allow saving of the dictionary file simultaneously by other object.</param>
        internal SpellingCorrector(string filePath, bool parallelSave) : base(filePath, parallelSave)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpellingCorrector"/> class and loads the default dictionary.
        /// </summary>
        /// <remarks>
        /// Normally only one instance of the SpellingCorrector class is required for GalnoRas.Search.
        /// You may create more than one instance of the class if needed.
        /// </remarks>
        internal SpellingCorrector()
        {
        }

        /// <summary>
        /// Gets the number of words in the dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                // This is recomputed from the trie on every read. Merge reads it once to skip
                // empty sources.
                return this.GetIndex().GetWordCount();
            }
        }

        /// <summary>
        /// Gets the type of the dictionary.
        /// </summary>
        /// <value>
        /// The dictionary type. Cannot be null.
        /// </value>
        public override DictionaryType DictionaryType => DictionaryType.SpellingCorrector;

        internal bool HasIndex()
        {
            return this.GetIndex() != null;
        }

        internal CompactTrie GetIndex()
        {
            return this.handle;
        }

        /// <summary>
        /// Gets array with all words in the dictionary.
        /// </summary>
        /// <returns>Array with all words.</returns>
        public string[] GetWords()
        {
            return this.GetIndex().GetWords();
        }

        /// <summary>
        /// Adds specified collection of words to the dictionary.
        /// </summary>
        /// <param name="words">The collection of words.</param>
        /// <exception cref="ArgumentNullException">Argument: words.</exception>
        public void AddRange(IEnumerable<string> words)
        {
            if (words == null)
            {
                throw new ArgumentNullException("words");
            }

            // An empty sequence is accepted. Change listeners are still notified.
            this.GetIndex().AddPairs(words);
            this.NotifyChanged();
        }

        /// <summary>
        /// Adds specified collection of words to the dictionary.
        /// </summary>
        /// <param name="words">The collection of words.</param>
        /// <exception cref="ArgumentNullException">Argument: words.</exception>
        public void AddRange(string[] words)
        {
            if (words == null)
            {
                throw new ArgumentNullException("words");
            }

            // The cast selects the string-sequence overload of AddPairs.
            this.GetIndex().AddPairs((IEnumerable<string>)words);
            this.NotifyChanged();
        }

        /// <summary>
        /// Clears all words in the dictionary.
        /// </summary>
        public override void Clear()
        {
            this.GetIndex().Clear();
            this.NotifyChanged();
        }


        internal override string TransformPath(string folderPath)
        {
            // Example: folderPath "idx" gives "idx\indexSpellingCorrector.dat" on Windows.
            return Path.Combine(folderPath, "indexSpellingCorrector.dat");
        }

        internal TextCount[] GetEntries()
        {
            return this.GetIndex().GetEntries();
        }


        internal bool AddWord(string word)
        {
            // This adds the word with no extra count on top of what TryAddWord itself applies.
            return this.TryAddWord(word, 0);
        }

        internal bool TryAddWord(string word, int additionalWordCount)
        {
            bool add = this.GetIndex().TryAddWord(word, additionalWordCount);
            // Listeners are notified only when the trie reports an actual change, so a rejected
            // word does not mark the dictionary as modified.
            if (add)
            {
                this.NotifyChanged();
            }

            return add;
        }

        internal bool TryAddWord(string word)
        {
            bool add = this.GetIndex().Remove(word);
            if (add)
            {
                this.NotifyChanged();
            }

            return add;
        }

        internal string[] FuzzySearch(
            string word,
            byte maxEditDistance,
            bool onlyWordsInDictionary,
            byte maxFuzzyTriggers,
            bool findAllClosest,
            ParallelExecutor parallelExecutor,
            ObjectPool<SpellSuggester> fuzzySearcherPool)
        {
            // The arguments are checked before the index, so a bad call fails with an argument
            // exception even when no dictionary is loaded. An empty word is rejected rather than
            // searched.
            if (word == null)
            {
                throw new ArgumentNullException("word");
            }

            if (word.Length == 0)
            {
                throw new System.ArgumentException("Word length must be non-zero.", "word");
            }

            if (fuzzySearcherPool == null)
            {
                throw new ArgumentNullException("fuzzySearcherPool");
            }

            if (this.GetIndex() == null)
            {
                throw new InvalidOperationException("Dictionary is not loaded.");
            }

            return this.GetIndex().Search(word, maxEditDistance, onlyWordsInDictionary, maxFuzzyTriggers, findAllClosest, parallelExecutor, fuzzySearcherPool);
        }

        internal int IndexOfWord(string word)
        {
            CompactTrie dictionary = this.GetIndex();
            string dictWord = word;

            return dictionary.GetValue(dictWord);
        }

        internal override void CopyFrom(DictionaryBase dictionaryBase, bool cloneAll)
        {
            // The base state is copied first, then the trie is taken from source.handle.Copy()
            // instead of sharing the source's trie reference. A source that is not a
            // SpellingCorrector throws InvalidCastException at the cast.
            base.CopyFrom(dictionaryBase, cloneAll);

            var source = (SpellingCorrector)dictionaryBase;
            this.handle = source.handle.Copy();
        }

        internal override void WriteToStream(Stream fileStream)
        {
            // Disposing the writer also closes fileStream, so the caller cannot use the stream
            // after this returns.
            using (var writer = new StreamWriter(fileStream))
            {
                this.GetIndex().WriteTo(writer);
            }
        }

        internal override void ReadFromStream(Stream fileStream)
        {
            // Disposing the reader closes fileStream as well.
            using (var reader = new StreamReader(fileStream))
            {
                this.GetIndex().ReadFrom(reader);
            }

            this.NotifyChanged();
        }

        ///<exclude/>
        protected override void Export(string filePath)
        {
            CompactTrie correctorDictionary = this.GetIndex();
            string spellingCorrectorFilePath = filePath;
            correctorDictionary.SaveText(spellingCorrectorFilePath);
        }

        ///<exclude/>
        protected override void Import(string filePath)
        {
            this.GetIndex().LoadText(filePath);
            this.NotifyChanged();
        }

        ///<exclude/>
        protected override void Save()
        {
            CompactTrie correctorDictionary = this.GetIndex();
            string filePath = this.GetFilePath();
            correctorDictionary.Save(filePath);
        }

        ///<exclude/>
        protected override void Load()
        {
            this.handle = CompactTrie.Load(this.GetFilePath());
        }

        ///<exclude/>
        protected override void LoadDefault()
        {
            // This replaces the current trie instead of adding to it.
            this.handle = DictionaryLoader.LoadDictionary();
            this.NotifyChanged();
        }

        ///<exclude/>
        protected override void Merge(DictionaryBase dictionaryBase)
        {
            // A direct cast throws InvalidCastException for another dictionary type. Only a null
            // argument reaches the null check below.
            var correctorDictionary = (SpellingCorrector)dictionaryBase;

            if (correctorDictionary != null)
            {
                // An empty source is skipped, so no change notification is raised. Entries are
                // added with their counts, not as bare words.
                if (correctorDictionary.Count > 0)
                {
                    TextCount[] words = correctorDictionary.GetEntries();
                    this.GetIndex().AddPairs((IEnumerable<TextCount>)words);
                    this.NotifyChanged();
                }
            }
        }
    }
}
