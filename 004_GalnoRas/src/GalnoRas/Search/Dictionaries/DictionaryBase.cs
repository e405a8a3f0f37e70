using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Represents the abstract dictionary class.
    /// </summary>
    [ComVisible(false)]
    public abstract class DictionaryBase
    {
        /// <summary>
        /// A null path means the dictionary has no file: TryLoad skips it, because File.Exists
        /// returns false for null.
        /// </summary>
        string dictionaryPath;
        bool autoSaveEnabled;
        Action<string> messageReceived;
        internal DictionaryBase(string filePath, bool autoSave)
        {
            dictionaryPath = filePath;
            autoSaveEnabled = autoSave;
        }
        internal DictionaryBase()
        {
            dictionaryPath = null;
            autoSaveEnabled = false;
        }
        /// <summary>
        /// Lock-free add. If another thread replaces the handler list between the read and the
        /// exchange, CompareExchange returns the newer list and the loop retries on it, so
        /// concurrent adds and removes never drop each other's handlers.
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
        /// <summary>
        /// This is the same retry loop as AddMessageHandler. Removing a handler that is not
        /// attached leaves the list unchanged.
        /// </summary>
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
        /// Errors from ReadFromStream propagate from here rather than going to HandleError. The
        /// type must match the dictionary whose WriteToStream produced the buffer.
        /// </summary>
        internal static DictionaryBase CreateFromBytes(DictionaryType dictionaryType, byte[] buffer)
        {
            var result = default(DictionaryBase);
            using (var reader = new MemoryStream(buffer))
            {
                DictionaryBase dictionary = DictionaryBase.CreateDictionary(dictionaryType);
                dictionary.ReadFromStream(reader);
                result = dictionary;
            }
            return result;
        }
        /// <summary>
        /// Instances come from the parameterless constructor, so they have no file path and
        /// autosave stays off until Configure is called.
        /// </summary>
        internal static DictionaryBase CreateDictionary(DictionaryType dictionaryType)
        {
            switch (dictionaryType)
            {
                case DictionaryType.Alphabet:
                    return new Alphabet();
                case DictionaryType.AliasDictionary:
                    return new AliasDictionary();
                case DictionaryType.CharacterReplacementDictionary:
                    return new CharacterReplacementDictionary();
                case DictionaryType.SynonymDictionary:
                    return new SynonymDictionary();
                case DictionaryType.HomophoneDictionary:
                    return new HomophoneDictionary();
                case DictionaryType.SpellingCorrector:
                    return new SpellingCorrector();
                case DictionaryType.StopWordDictionary:
                    return new StopWordDictionary();
                case DictionaryType.PasswordDictionary:
                    return new PasswordDictionary();
            }
            throw new NotSupportedException("The dictionary type is not supported: " + dictionaryType.ToString());
        }
        internal string GetFilePath() { return dictionaryPath; }
        /// <summary>
        /// When overridden in derived class gets type of underlying dictionary.
        /// </summary>
        public abstract DictionaryType DictionaryType { get; }
        /// <summary>
        /// When overridden in derived class clears the dictionary.
        /// </summary>
        public abstract void Clear();
        /// <summary>
        /// When overridden in derived class exports dictionary content to a file with specified path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        protected abstract void Export(string filePath);
        internal abstract string TransformPath(string path);
        /// <summary>
        /// When overridden in derived class imports dictionary from a file with specified path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        protected abstract void Import(string filePath);
        internal abstract void WriteToStream(Stream stream);
        internal abstract void ReadFromStream(Stream stream);
        /// <summary>
        /// Saves dictionary to a file, if auto-saving is enabled.
        /// </summary>
        protected void NotifyChanged()
        {
            // Save failures go to the message handlers instead of being thrown, so the change that
            // triggered the save still completes.
            if (autoSaveEnabled)
                this.TrySave();
        }
        /// <summary>
        /// When overridden in derived class saves dictionary to a file.
        /// </summary>
        protected abstract void Save();
        /// <summary>
        /// When overridden in derived class loads dictionary from file.
        /// </summary>
        protected abstract void Load();
        /// <summary>
        /// When overridden in derived class loads default dictionary.
        /// </summary>
        protected abstract void LoadDefault();
        /// <summary>
        /// When overridden in derived class merges the specified dictionary with this one.
        /// </summary>
        /// <param name="dictionaryBase">The dictionary.</param>
        protected abstract void Merge(DictionaryBase dictionaryBase);
        /// <summary>
        /// Exports the dictionary to a file with a specified path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void ExportDictionary(string filePath)
        {
            try
            {
                this.Export(filePath);
            }
            catch (Exception origin)
            {
                this.HandleError(origin);
            }
        }
        /// <summary>
        /// Imports the dictionary from a file with a specified path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void ImportDictionary(string filePath)
        {
            try
            {
                this.Import(filePath);
            }
            catch (Exception origin)
            {
                this.HandleError(origin);
            }
        }
        internal void TrySave()
        {
            try
            {
                this.Save();
            }
            catch (Exception origin)
            {
                this.HandleError(origin);
            }
        }
        internal void TryLoad()
        {
            // A missing file is not an error: the current content is kept and no message is sent.
            if (!File.Exists(this.GetFilePath()))
                return;
            try
            {
                this.Load();
            }
            catch (Exception origin)
            {
                this.HandleError(origin);
            }
        }
        internal void TryLoadDefault()
        {
            try
            {
                this.LoadDefault();
            }
            catch (Exception origin)
            {
                this.HandleError(origin);
            }
        }
        /// <summary>
        /// Unlike the other wrappers, this lets exceptions from Merge reach the caller.
        /// </summary>
        internal void MergeFrom(DictionaryBase dictionaryBase) { this.Merge(dictionaryBase); }
        /// <summary>
        /// Only the settings are copied here. With copyDictionaryPath false, this dictionary keeps
        /// its own file but still takes the other's autosave flag.
        /// </summary>
        internal virtual void CopyFrom(DictionaryBase dictionaryBase, bool copyDictionaryPath)
        {
            if (copyDictionaryPath)
                dictionaryPath = dictionaryBase.dictionaryPath;
            autoSaveEnabled = dictionaryBase.autoSaveEnabled;
        }
        /// <summary>
        /// Only records the settings; nothing is loaded or saved here.
        /// </summary>
        internal void Configure(string filePath, bool autoSave)
        {
            dictionaryPath = filePath;
            autoSaveEnabled = autoSave;
        }
        /// <summary>
        /// This is the inverse of LoadFromBytes and CreateFromBytes: the bytes are whatever
        /// WriteToStream emits.
        /// </summary>
        internal byte[] ToBytes()
        {
            var result = default(byte[]);
            using (var stream = new MemoryStream())
            {
                this.WriteToStream(stream);
                result = stream.ToArray();
            }
            return result;
        }
        internal void LoadFromBytes(byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
                this.ReadFromStream(stream);
        }
        /// <summary>
        /// Only the message text is passed on, so the exception type and stack trace are lost. With
        /// no handler attached, the error is dropped and the caller of the wrapper sees success.
        /// </summary>
        void HandleError(Exception error)
        {
            Action<string> handler = this.messageReceived;
            if (handler != null)
                handler(error.Message);
        }
    }
}
