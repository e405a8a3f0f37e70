using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Represents a dictionary of passwords.
    /// </summary>
    [ComVisible(false)]
    public class PasswordDictionary : DictionaryBase, IEnumerable<string>
    {
        // Simple key for password encryption and decryption.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte[] key =
            {
                0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10,
            };

        // The dictionary contains a key and an encrypted password value.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, string> dictionary = new Dictionary<string, string>();


        #region Public members

        /// <summary>
        /// Gets count of passwords.
        /// </summary>
        public int Count
        {
            get { return dictionary.Count; }
        }

        /// <summary>
        /// Gets <see cref="DictionaryType.PasswordDictionary"/> value. Indicates that this dictionary is a password dictionary.
        /// </summary>
        public override DictionaryType DictionaryType
        {
            get { return DictionaryType.PasswordDictionary; }
        }

        /// <summary> 
        /// Gets a password for the given key. 
        /// </summary> 
        public string GetPassword(string key)
        {
            return Decrypt(dictionary[key]);
        }

        /// <summary>
        /// Removes passwords.
        /// </summary>
        public override void Clear()
        {
            dictionary.Clear();
            NotifyChanged();
        }

        /// <summary> 
        /// Determines whether this dictionary contains the specified key. 
        /// </summary> 
        public bool Contains(string key)
        {
            return dictionary.ContainsKey(key);
        }

        /// <summary> 
        /// Adds a password and a key to the dictionary. 
        /// </summary> 
        public void Add(string key, string password)
        {
            string epw = Encrypt(password);
            dictionary.Add(key, epw);
            NotifyChanged();
        }

        /// <summary> 
        /// Removes password with the specified key. 
        /// </summary> 
        public bool Remove(string key)
        {
            bool result = dictionary.Remove(key);
            if (result)
                NotifyChanged();
            return result;
        }


        #region IEnumerable<string> interface implementation


        /// <summary> 
        /// Returns an enumerator that iterates through the dictionary collection. 
        /// </summary> 
        public IEnumerator<string> GetEnumerator()
        {
            return dictionary.Keys.GetEnumerator();
        }

        /// <summary> 
        /// Returns an enumerator that iterates through the dictionary collection. 
        /// </summary> 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return dictionary.Keys.GetEnumerator();
        }

        #endregion

        #endregion


        #region Internal members

        /// <summary> 
        /// Gets the path to the file containing dictionary. 
        /// </summary> 
        internal override string TransformPath(string directory)
        {
            return Path.Combine(directory, "indexDocumentPasswords.dat");
        }

        /// <summary>
        /// Copies another dictionary into this one.
        /// </summary>
        internal override void CopyFrom(DictionaryBase dictionaryBase, bool keepListed)
        {
            base.CopyFrom(dictionaryBase, keepListed);
            dictionary.Clear();
            PasswordDictionary pd = (PasswordDictionary)dictionaryBase;
            foreach (KeyValuePair<string, string> kv in pd.dictionary)
            {
                dictionary[kv.Key] = kv.Value;
            }
        }

        /// <summary> 
        /// Saves this dictionary to the stream. 
        /// </summary> 
        internal override void WriteToStream(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream))
            {
                Save(writer);
            }
        }

        /// <summary> 
        /// Loads this dictionary from the stream. 
        /// </summary> 
        internal override void ReadFromStream(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                Load(reader);
            }
            NotifyChanged();
        }


        #endregion


        #region Protected members

        /// <summary> 
        /// Exports this dictionary to the file. 
        /// </summary> 
        protected override void Export(string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath, false))
            {
                Save(writer);
            }
        }

        /// <summary> 
        /// Imports this dictionary from the file. 
        /// </summary> 
        protected override void Import(string filePath)
        {
            using (StreamReader reader = File.OpenText(filePath))
            {
                Load(reader);
            }
            NotifyChanged();
        }

        /// <summary> 
        /// Saves this dictionary to its file. 
        /// </summary> 
        protected override void Save()
        {
            using (StreamWriter writer = new StreamWriter(GetFilePath(), false))
            {
                Save(writer);
            }
        }

        /// <summary> 
        /// Loads this dictionary from its file. 
        /// </summary> 
        protected override void Load()
        {
            using (StreamReader reader = File.OpenText(GetFilePath()))
            {
                Load(reader);
            }
        }

        /// <summary> 
        /// The password dictionary has no default content. 
        /// </summary> 
        protected override void LoadDefault()
        {
        }

        /// <summary> 
        /// Merges this dictionary with another dictionary, adding passwords for keys that are not present yet. 
        /// </summary> 
        protected override void Merge(DictionaryBase dictionaryBase)
        {
            PasswordDictionary pd = (PasswordDictionary)dictionaryBase;
            if (pd != null)
            {
                if (pd.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kv in pd.dictionary)
                    {
                        if (!dictionary.ContainsKey(kv.Key))
                            dictionary.Add(kv.Key, kv.Value);
                    }
                    NotifyChanged();
                }
            }
        }

        #endregion


        #region Private members

        /// <summary> 
        /// Saves this dictionary to the writer. 
        /// </summary> 
        private void Save(StreamWriter writer)
        {
            foreach (KeyValuePair<string, string> kv in dictionary)
            {
                string key = kv.Key;
                string value = kv.Value;
                writer.WriteLine(key);
                writer.WriteLine(value);
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Load this dictionary from the reader.
        /// </summary>
        private void Load(StreamReader reader)
        {
            List<string> list = new List<string>();
            string str;
            while ((str = reader.ReadLine()) != null) // End of text
            {
                if (str.Length == 0)
                {
                    if (list.Count > 1)
                        dictionary.Add(list[0], list[1]);
                    list.Clear();
                }
                else
                {
                    list.Add(str);
                }
            }
            if (list.Count > 1)
                dictionary.Add(list[0], list[1]);
        }

        /// <summary> 
        /// Encrypts the given text.  
        /// </summary> 
        private string Encrypt(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < bytes.Length; i++)
            {
                int keyIndex = i % key.Length;
                bytes[i] = (byte)(bytes[i] ^ key[keyIndex]);
            }
            return Convert.ToBase64String(bytes);
        }

        /// <summary> 
        /// Decrypts the given text.  
        /// </summary> 
        private string Decrypt(string text)
        {
            byte[] bytes = Convert.FromBase64String(text);
            for (int i = 0; i < bytes.Length; i++)
            {
                int keyIndex = i % key.Length;
                bytes[i] = (byte)(bytes[i] ^ key[keyIndex]);
            }
            return Encoding.UTF8.GetString(bytes);
        }

        #endregion
    }
}
