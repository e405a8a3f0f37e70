using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// The collection of dictionaries that are used in the <see cref="InMemoryIndex"/> and in the <see cref="Index"/>.
    /// </summary>
    [ComVisible(false)]
    public class DictionaryRepository
    {
        /// <summary>
        /// Each dictionary gets a fixed file name in permanentDirectory. These names must stay
        /// identical to the ones in SetFolderPaths, or a repository moved to another folder would
        /// read and write different files.
        /// </summary>
        internal DictionaryRepository(string permanentDirectory, bool autoSave)
        {
            SetAliasDictionary(new AliasDictionary(Path.Combine(permanentDirectory, "indexAliases.term"), autoSave));
            SetStopWordDictionary(new StopWordDictionary(Path.Combine(permanentDirectory, "indexStopWords.term"), autoSave));
            SetSynonymDictionary(new SynonymDictionary(Path.Combine(permanentDirectory, "indexSynonyms.term"), autoSave));
            SetDocumentPasswords(new PasswordDictionary(Path.Combine(permanentDirectory, "indexDocumentPasswords.dat"), autoSave));
            SetSpellingCorrector(new SpellingCorrector(Path.Combine(permanentDirectory, "indexSpellingCorrector.dat"), autoSave));
            SetHomophoneDictionary(new HomophoneDictionary(Path.Combine(permanentDirectory, "indexHomophones.term"), autoSave));
            SetAlphabet(new Alphabet(Path.Combine(permanentDirectory, "indexAlphabet.term"), autoSave));
            SetCharacterReplacements(new CharacterReplacementDictionary(Path.Combine(permanentDirectory, "indexCharacterReplacements.term"), autoSave));
            // The word forms provider and the keyboard layouts are not registered, so the bulk
            // operations below never clear, save, load, merge or copy them.
            this.WordFormsProvider = new EnglishWordFormsProvider();
            SetKeyboardLayouts(KeyboardLayoutSet.LoadDefault());
            // Registration must follow the Set calls. Register reads these properties, and a null
            // dictionary would fail when its DictionaryType is read. Registering also subscribes
            // the repository to each dictionary's errors.
            this.Register(AliasDictionary);
            this.Register(StopWordDictionary);
            this.Register(SynonymDictionary);
            this.Register(DocumentPasswords);
            this.Register(SpellingCorrector);
            this.Register(HomophoneDictionary);
            this.Register(Alphabet);
            this.Register(CharacterReplacements);
        }
        /// <summary>
        /// This is the same lock-free retry loop as DictionaryBase.AddMessageHandler. Handlers here
        /// receive the error messages of all eight registered dictionaries.
        /// </summary>
        internal void AddMessageHandler(Action<string> act)
        {
            Action<string> input;
            Action<string> origin = messageReceived;
            do
            {
                input = origin;
                origin = Interlocked.CompareExchange(ref messageReceived, (Action<string>)Delegate.Combine(input, act), input);
            }
            while (origin != input);
        }
        internal void RemoveMessageHandler(Action<string> act)
        {
            Action<string> input;
            Action<string> origin = messageReceived;
            do
            {
                input = origin;
                origin = Interlocked.CompareExchange(ref messageReceived, (Action<string>)Delegate.Remove(input, act), input);
            }
            while (origin != input);
        }
        /// <summary>
        /// Gets the Alias Dictionary. Alias dictionary is used to replace a word with another word.
        /// </summary>
        public AliasDictionary AliasDictionary { get { return aliasDictionary; } }
        void SetAliasDictionary(AliasDictionary dictionary) { aliasDictionary = dictionary; }
        /// <summary>
        /// Gets the Stop Word Dictionary. Stop word dictionary is used exclude specified words from searching index, e.g. a, to, the, be, etc.
        /// </summary>
        public StopWordDictionary StopWordDictionary { get { return stopWordDictionary; } }
        void SetStopWordDictionary(StopWordDictionary dictionary) { stopWordDictionary = dictionary; }
        /// <summary>
        /// Gets the Synonym Dictionary. Synonym dictionary is used to search document with any word in a group of synonym words.
        /// </summary>
        public SynonymDictionary SynonymDictionary { get { return synonymDictionary; } }
        void SetSynonymDictionary(SynonymDictionary dictionary) { synonymDictionary = dictionary; }
        /// <summary>
        /// Gets the Password dictionary. Password dictionary is used to associate a document with a specified password when indexing encrypted document, e.g.: (Doc1.docx, MyStrongPassword).
        /// </summary>
        public PasswordDictionary DocumentPasswords { get { return documentPasswords; } }
        void SetDocumentPasswords(PasswordDictionary dictionary) { documentPasswords = dictionary; }
        /// <summary>
        /// Gets the Spelling Corrector dictionary. Spelling corrector dictionary is used to provide spell checking and correction functionality for inaccurately typed query.
        /// </summary>
        public SpellingCorrector SpellingCorrector { get { return spellingCorrector; } }
        void SetSpellingCorrector(SpellingCorrector corrector) { spellingCorrector = corrector; }
        /// <summary>
        /// Gets the Homophone Dictionary. Homophone dictionary is used to find documents that contain one of the words that have the same pronunciation.
        /// </summary>
        public HomophoneDictionary HomophoneDictionary { get { return homophoneDictionary; } }
        void SetHomophoneDictionary(HomophoneDictionary dictionary) { homophoneDictionary = dictionary; }
        /// <summary>
        /// Gets the Alphabet dictionary. Alphabet dictionary is used to provide support of national alphabets by adding national letters not existing in the English alphabet.
        /// </summary>
        public Alphabet Alphabet { get { return alphabet; } }
        void SetAlphabet(Alphabet alphabet) { this.alphabet = alphabet; }
        /// <summary>
        /// Gets the Character Replacements dictionary.
        /// </summary>
        public CharacterReplacementDictionary CharacterReplacements { get { return characterReplacements; } }
        void SetCharacterReplacements(CharacterReplacementDictionary dictionary) { characterReplacements = dictionary; }
        /// <summary>
        /// Gets or sets the Word Forms provider. Word forms provider can be used for stemming and searching by word forms in a search index.
        /// </summary>
        public IWordFormsProvider WordFormsProvider { get { return wordFormsProvider; } set { wordFormsProvider = value; } }
        internal KeyboardLayoutSet GetBaseDictionary() { return keyboardLayouts; }
        void SetKeyboardLayouts(KeyboardLayoutSet index) { keyboardLayouts = index; }
        /// <summary>
        /// The bulk operations walk every slot, so Register must have filled all eight before any
        /// of them runs.
        /// </summary>
        internal void ClearAll()
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].Clear();
        }
        internal void SaveAll()
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].TrySave();
        }
        internal void TryLoadAll()
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].TryLoad();
        }
        /// <summary>
        /// Each load goes through TryLoadDefault, so a failing dictionary reports a message and the
        /// rest still load.
        /// </summary>
        internal void LoadDefaultAll()
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].TryLoadDefault();
        }
        /// <summary>
        /// Slots are paired by index, that is by DictionaryType, so both repositories must share
        /// the same layout. An exception from any Merge stops the loop and leaves the later
        /// dictionaries unmerged.
        /// </summary>
        internal void MergeFrom(DictionaryRepository repository)
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].MergeFrom(repository.dictionaries[index]);
        }
        /// <summary>
        /// Pairs dictionaries by slot as MergeFrom does. With copyDictionaryPath false, every
        /// dictionary keeps its own file.
        /// </summary>
        internal void CopyFrom(DictionaryRepository repository, bool copyDictionaryPath)
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].CopyFrom(repository.dictionaries[index], copyDictionaryPath);
        }
        /// <summary>
        /// Paths come from the allocator rather than from the fixed names used by SetFolderPaths,
        /// with one request per dictionary.
        /// </summary>
        internal void ConfigureWithFormatter(string directory, TempFileAllocator storage, bool autoSave)
        {
            for (int index = 0; index < dictionaries.Length; index++)
                dictionaries[index].Configure(storage.CreateTempPath(directory), autoSave);
        }
        /// <summary>
        /// Only reassigns paths and autosave. Files in the old location are neither moved nor
        /// loaded.
        /// </summary>
        internal void SetFolderPaths(string directory, bool autoSave)
        {
            this.AliasDictionary.Configure(Path.Combine(directory, "indexAliases.term"), autoSave);
            this.StopWordDictionary.Configure(Path.Combine(directory, "indexStopWords.term"), autoSave);
            this.SynonymDictionary.Configure(Path.Combine(directory, "indexSynonyms.term"), autoSave);
            DocumentPasswords.Configure(Path.Combine(directory, "indexDocumentPasswords.dat"), autoSave);
            this.SpellingCorrector.Configure(Path.Combine(directory, "indexSpellingCorrector.dat"), autoSave);
            this.HomophoneDictionary.Configure(Path.Combine(directory, "indexHomophones.term"), autoSave);
            this.Alphabet.Configure(Path.Combine(directory, "indexAlphabet.term"), autoSave);
            this.CharacterReplacements.Configure(Path.Combine(directory, "indexCharacterReplacements.term"), autoSave);
        }
        /// <summary>
        /// Relies on the slot index being the enum's integer value, as set in Register. A value
        /// outside 0 to 7 throws IndexOutOfRangeException.
        /// </summary>
        internal DictionaryBase GetDictionary(DictionaryType dictionaryType) { return dictionaries[(int)dictionaryType]; }
        void OnMessage(string message)
        {
            if (this.messageReceived != null)
                this.messageReceived(message);
        }
        void Register(DictionaryBase dictionaryBase)
        {
            // Each DictionaryType must map to a distinct value from 0 to 7. A repeated value would
            // overwrite a slot and leave another null, and a larger value throws.
            dictionaries[(int)dictionaryBase.DictionaryType] = dictionaryBase;
            dictionaryBase.AddMessageHandler(OnMessage);
        }
        /// <summary>
        /// Eight slots, one per registered dictionary, indexed by DictionaryType.
        /// </summary>
        readonly DictionaryBase[] dictionaries = new DictionaryBase[8];
        Action<string> messageReceived;
        AliasDictionary aliasDictionary;
        StopWordDictionary stopWordDictionary;
        SynonymDictionary synonymDictionary;
        PasswordDictionary documentPasswords;
        SpellingCorrector spellingCorrector;
        HomophoneDictionary homophoneDictionary;
        Alphabet alphabet;
        CharacterReplacementDictionary characterReplacements;
        IWordFormsProvider wordFormsProvider;
        KeyboardLayoutSet keyboardLayouts;
    }
}
