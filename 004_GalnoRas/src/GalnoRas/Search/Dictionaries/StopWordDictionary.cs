using System.Collections;

namespace GalnoRas.Search.Dictionaries
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Represents a dictionary containing a list of words that are to be ignored during searches.
    /// </summary>
    [ComVisible(false)]
    public class StopWordDictionary : DictionaryBase, IEnumerable<string>
    {
        //hash table for words
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, bool> words = new System.Collections.Generic.Dictionary<string, bool>();

        /// <summary>
        /// Initializes a new instance of the <see cref="StopWordDictionary"/> class and loads the default dictionary or the specified dictionary file.
        /// </summary>
        /// <remarks>Normally only one instance of the StopWordDictionary class is required for GalnoRas.Search.
        /// You may create more than one instance of the class if needed.</remarks>
        /// <param name="filePath">The file path to a dictionary file. Can be set to <c>null</c> or <see cref="string.Empty"/> to make the default dictionary.</param>
        /// <param name="parallelSave">True to allow saving of the dictionary file simultaneously by other object.</param>
        internal StopWordDictionary(string filePath, bool parallelSave) : base(filePath, parallelSave)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StopWordDictionary"/> class and loads the default dictionary.
        /// </summary>
        /// <remarks>Normally only one instance of the StopWordDictionary class is required for GalnoRas.Search.
        /// You may create more than one instance of the class if needed.</remarks>
        internal StopWordDictionary()
        {
        }

        /// <summary>
        /// Gets the number of words in the dictionary.
        /// </summary>
        public int Count
        {
            get
            {
                // The values in this dictionary are always false, so it works as a set: only the
                // keys matter, and duplicates collapse into a single key.
                return this.words.Count;
            }
        }

        /// <summary>
        /// Gets the type of the dictionary.
        /// </summary>
        /// <value>
        /// The dictionary type. Cannot be null.
        /// </value>
        public override DictionaryType DictionaryType => DictionaryType.StopWordDictionary;

        /// <summary>
        /// Adds specified collection of words to the dictionary.
        /// </summary>
        /// <param name="words">The collection of words.</param>
        public void AddRange(IEnumerable<string> words)
        {
            // A null sequence throws on enumeration. Null or whitespace-only entries are skipped.
            // Each word is trimmed and lowercased, so "  The " is stored as "the".
            foreach (var word in words)
            {
                if (word == null)
                {
                    continue;
                }

                var wordStr = word.Trim();
                if (string.IsNullOrEmpty(wordStr))
                {
                    continue;
                }

                // Lowercasing uses the culture that is current when the word is added, so the
                // stored key can differ between cultures, for example for "I" under a Turkish
                // culture.
                var wordStrLower = wordStr.ToLower(CultureInfo.CurrentCulture);
                this.words[wordStrLower] = false;
            }

            this.NotifyChanged();
        }

        /// <summary>
        /// Adds specified collection of words to the dictionary.
        /// </summary>
        /// <param name="words">The collection of words.</param>
        public void AddRange(string[] words)
        {
            for (var i = 0; i < words.Length; i++)
            {
                var word = words[i];

                if (word == null)
                {
                    continue;
                }

                var wordStr = word.Trim();
                if (string.IsNullOrEmpty(wordStr))
                {
                    continue;
                }

                var wordStrLower = wordStr.ToLower(CultureInfo.CurrentCulture);
                this.words[wordStrLower] = false;
            }

            this.NotifyChanged();
        }

        /// <summary>
        /// Removes specified collection of words from the dictionary.
        /// </summary>
        /// <param name="words">The collection of words.</param>
        public void RemoveRange(IEnumerable<string> words)
        {
            foreach (var word in words)
            {
                // Keys are matched exactly here. Unlike AddRange, this path does not trim or
                // lowercase, so "The" does not remove "the".
                this.words.Remove(word);
            }

            this.NotifyChanged();
        }

        /// <summary>
        /// Removes specified collectioon of words from the dictionary.
        /// </summary>
        /// <param name="words">The collection of words.</param>
        public void RemoveRange(string[] words)
        {
            for (var i = 0; i < words.Length; i++)
            {
                var word = words[i];

                this.words.Remove(word);
            }

            this.NotifyChanged();
        }

        /// <summary>
        /// Determines whether the dictionary contains specified word.
        /// </summary>
        /// <param name="word">The word to check.</param>
        /// <returns>True if the dictionary contains specified word, otherwise false.</returns>
        public bool Contains(string word)
        {
            // The word is matched exactly against the stored trimmed, lowercased keys. A null word
            // throws ArgumentNullException from ContainsKey.
            return this.words.ContainsKey(word);
        }

        /// <summary>
        /// Clears all words in the dictionary.
        /// </summary>
        public override void Clear()
        {
            this.words.Clear();
            this.NotifyChanged();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the word collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the dictionary.
        /// </returns>
        public IEnumerator<string> GetEnumerator()
        {
            return this.words.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.words.Keys.GetEnumerator();
        }

        internal override string TransformPath(string folderPath)
        {
            return Path.Combine(folderPath, "indexStopWords.term");
        }

        internal override void CopyFrom(DictionaryBase dictionaryBase, bool cloneAll)
        {
            base.CopyFrom(dictionaryBase, cloneAll);

            var source = (StopWordDictionary)dictionaryBase;

                // The existing words are dropped before copying, so the result mirrors the source
                // rather than merging with it.
                this.words.Clear();

                foreach (var pair in source.words)
                {
                    this.words[pair.Key] = false;
                }
        }

        internal override void WriteToStream(Stream fileStream)
        {
            // Disposing the writer also closes fileStream.
            using (var writer = new StreamWriter(fileStream))
            {
                    this.Save(writer);
            }
        }

        internal override void ReadFromStream(Stream fileStream)
        {
            // Disposing the reader closes fileStream as well.
            using (var reader = new StreamReader(fileStream))
            {

                    this.Load(reader);
            }

            this.NotifyChanged();
        }

        ///<exclude/>
        protected override void Export(string filePath)
        {
            using (StreamWriter stream = File.CreateText(filePath))
            {
                    this.Save(stream);
            }
        }

        ///<exclude/>
        protected override void Import(string filePath)
        {
            using (StreamReader stream = File.OpenText(filePath))
            {
                    this.Load(stream);
            }

            this.NotifyChanged();
        }

        ///<exclude/>
        protected override void Save()
        {
            var filePath = this.GetFilePath();

            // The false argument means the file is overwritten, not appended to.
            using (var writer = new StreamWriter(filePath, false))
            {
                    this.Save(writer);
            }
        }

        ///<exclude/>
        protected override void Load()
        {
            var filePath = this.GetFilePath();

            using (var reader = File.OpenText(filePath))
            {
                this.Load(reader);
            }
        }

        ///<exclude/>
        protected override void LoadDefault()
        {
            // The built-in lists are stored as given, without trimming or lowercasing, and are
            // added on top of any words already present.
            this.AddWords(StopWordSource.GetEnglishWords());
            this.AddWords(StopWordSource.GetRussianWords());
            this.NotifyChanged();
        }

        ///<exclude/>
        protected override void Merge(DictionaryBase dictionaryBase)
        {
            var dictionary = (StopWordDictionary)dictionaryBase;

            if (dictionary != null)
            {
                // An empty source is skipped so no notification is raised. Otherwise the words
                // pass through AddRange(IEnumerable), which trims and lowercases them again and
                // notifies.
                if (dictionary.Count > 0)
                {
                    this.AddRange(dictionary);
                }
            }
        }

        private void AddWords(string[] words)
        {
            for (var i = 0; i < words.Length; i++)
            {
                var word = words[i];
                this.words[word] = false;
            }
        }

        private void Save(StreamWriter writer)
        {
            // Words are written one per line in Dictionary enumeration order, which is not sorted.
            foreach (var word in this.words.Keys)
            {
                writer.WriteLine(word);
            }
        }

        private void Load(StreamReader reader)
        {
            while (!reader.EndOfStream)
            {
                // ReadLine cannot return null here because EndOfStream is checked first. Lines
                // that are blank after trimming are ignored.
                var word = reader.ReadLine().Trim();

                if (word != string.Empty)
                {
                    var wordLower = word.ToLower(CultureInfo.CurrentCulture);
                    this.words[wordLower] = false;
                }
            }
        }
    }
}
