using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Represents a mere index dictionary consisting of homophones.
    /// </summary>
    [ComVisible(false)]
    public class HomophoneDictionary : DictionaryBase, IEnumerable<string>
    {
        // The dictionary contains a key based on the string in a lowercase 
        // and the value of all homophones combined with the original word.        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, string[]> dictionary = new Dictionary<string, string[]>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly string[] HomophonesEmpty = new string[0];


        #region Public members

        /// <summary> 
        /// Gets the number of homophones contained in the dictionary. 
        /// </summary> 
        public int Count
        {
            get { return dictionary.Count; }
        }

        /// <summary>
        /// Gets <see cref="DictionaryType.HomophoneDictionary"/> value. Indicates that this dictionary is a homophone dictionary.
        /// </summary>
        public override DictionaryType DictionaryType
        {
            get { return DictionaryType.HomophoneDictionary; }
        }

        /// <summary> 
        /// Adds a range of homophones. 
        /// </summary> 
        /// <param name="homophones">The collection of homophone groups.</param> 
        /// <exception cref="ArgumentException">The number of homophones in a group can not be less than 2.</exception>
        public void AddRange(IEnumerable<string[]> homophones)
        {
            if (homophones == null)
                throw new ArgumentNullException("homophones");

            bool contains = false;
            foreach (string[] h in homophones)
            {
                if (AddGroup(h))
                    contains = true;
            }

            if (contains)
                NotifyChanged();
        }

        /// <summary> 
        /// Adds a range of homophones. 
        /// </summary> 
        /// <param name="homophones">The array of homophone groups.</param> 
        /// <exception cref="ArgumentException">The number of homophones in a group can not be less than 2.</exception>
        public void AddRange(string[][] homophones)
        {
            if (homophones == null)
                throw new ArgumentNullException("homophones");

            bool contains = false;
            for (int i = 0; i < homophones.Length; i++)
            {
                string[] homophone = homophones[i];
                if (AddGroup(homophone))
                    contains = true;
            }

            if (contains)
                NotifyChanged();
        }

        /// <summary> 
        /// Removes homophones. 
        /// </summary> 
        public override void Clear()
        {
            dictionary.Clear();
            NotifyChanged();
        }

        /// <summary> 
        /// Gets homophones of the given word. 
        /// </summary>
        /// <remarks> 
        /// If the word has no homophones, the method returns the empty array. 
        /// </remarks> 
        public string[] GetHomophones(string word)
        {
            string key = word.Trim().ToLower(CultureInfo.CurrentCulture);
            if (dictionary.ContainsKey(key))
                return dictionary[key];

            return HomophonesEmpty;
        }

        /// <summary> 
        /// Gets homophones groups of the given word. 
        /// </summary>
        /// <remarks>
        /// If no homophones found for the word, the method returns jagged array with zero length. 
        /// </remarks> 
        public string[][] GetHomophoneGroups(string word)
        {
            List<string[]> hg = new List<string[]>();
            string[] h = GetHomophones(word);
            List<string> l = new List<string>(h);
            while (l.Count > 0)
            {
                int i = l.Count - 1;
                string w = l[i];
                l.RemoveAt(i);
                List<string> lh = new List<string>();
                lh.Add(w);
                for (int j = 0; j < h.Length; j++)
                {
                    string s = h[j];
                    if (s != w)
                    {
                        bool b = true;
                        foreach (string x in lh)
                        {
                            if (!OrderedNameList.Contains(GetHomophones(x), s))
                            {
                                b = false;
                                break;
                            }
                        }
                        if (b)
                        {
                            l.Remove(s);
                            lh.Add(s);
                        }
                    }
                }
                lh.Add(word);
                string[] sh = lh.ToArray();
                Array.Sort(sh, StringComparer.Ordinal);
                hg.Add(sh);
            }
            return hg.ToArray();
        }

        /// <summary> 
        /// Gets all homophones groups. 
        /// </summary>
        public string[][] GetAllHomophoneGroups()
        {
            Dictionary<OrderedNameList, bool> hgs = new Dictionary<OrderedNameList, bool>();
            foreach (string word in dictionary.Keys)
            {
                string[] h = GetHomophones(word);
                List<string> l = new List<string>(h);
                while (l.Count > 0)
                {
                    int i = l.Count - 1;
                    string w = l[i];
                    l.RemoveAt(i);
                    List<string> lh = new List<string>();
                    lh.Add(w);
                    for (int j = 0; j < h.Length; j++)
                    {
                        string s = h[j];
                        if (s != w)
                        {
                            bool b = true;
                            foreach (string x in lh)
                            {
                                if (!OrderedNameList.Contains(GetHomophones(x), s))
                                {
                                    b = false;
                                    break;
                                }
                            }
                            if (b)
                            {
                                l.Remove(s);
                                lh.Add(s);
                            }
                        }
                    }
                    lh.Add(word);
                    OrderedNameList g = new OrderedNameList(lh);
                    hgs[g] = false;
                }
            }
            string[][] hs = new string[hgs.Count][];
            int k = 0;
            foreach (OrderedNameList g in hgs.Keys)
            {
                hs[k] = g.GetNames();
                k++;
            }
            return hs;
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
        /// Initializes a new instance with path. 
        /// </summary> 
        internal HomophoneDictionary(string path, bool compressed)
            : base(path, compressed)
        {
        }

        /// <summary> 
        /// Initializes a new instance. 
        /// </summary> 
        internal HomophoneDictionary()
        {
        }

        /// <summary> 
        /// Gets the path to the file containing dictionary. 
        /// </summary> 
        internal override string TransformPath(string directory)
        {
            return Path.Combine(directory, "indexHomophones.term");
        }

        /// <summary> 
        /// Tries to add the given homophone word. 
        /// </summary> 
        /// <param name="homophones">The homophone words.</param> 
        /// <returns>Returns true if any word was added; otherwise, false.</returns> 
        /// <exception cref="ArgumentException">The number of homophones can not be less than 2.</exception>
        internal bool AddGroup(string[] homophones)
        {
            if (homophones == null)
                throw new ArgumentNullException("homophones");
            if (homophones.Length < 2)
                throw new ArgumentException("The number of homophones can not be less than " + 2 + ".", "homophones");

            string[] hs = NormalizeHomophones(homophones);
            bool contains = false;
            string[] hi = new string[hs.Length];
            for (int i = 0; i < hs.Length; i++)
            {
                string k = hs[i];
                if (dictionary.ContainsKey(k))
                {
                    string[] h = dictionary[k];
                    int count = 0;
                    for (int j = 0; j < hs.Length; j++)
                    {
                        if (i != j)
                        {
                            string s = hs[j];
                            bool found = false;
                            for (int u = 0; u < h.Length; u++)
                            {
                                if (s == h[u])
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                                hi[count++] = s;
                        }
                    }
                    if (count > 0)
                    {
                        contains = true;
                        string[] ch = new string[h.Length + count];
                        Array.Copy(h, ch, h.Length);
                        Array.Copy(hi, 0, ch, h.Length, count);
                        dictionary[k] = ch;
                    }
                }
                else
                {
                    string[] ch = new string[hs.Length - 1];
                    Array.Copy(hs, ch, i);
                    Array.Copy(hs, i + 1, ch, i, ch.Length - i);
                    dictionary.Add(k, ch);
                    contains = true;
                }
            }
            return contains;
        }

        /// <summary> 
        /// Tries to remove the given homophone word. 
        /// </summary> 
        /// <param name="homophones">The homophone words.</param> 
        /// <returns>Returns false if this homophone words are not assigned and no words changed; otherwise, true.</returns> 
        /// <exception cref="ArgumentException">The number of homophones can not be less than 2.</exception>
        internal bool RemoveGroup(string[] homophones)
        {
            if (homophones == null)
                throw new ArgumentNullException("homophones");
            if (homophones.Length < 2)
                throw new ArgumentException("The number of homophones can not be less than " + 2 + ".", "homophones");

            string[] hs = NormalizeHomophones(homophones);
            if (!Contains(hs))
                return false;
            for (int i = 0; i < hs.Length; i++)
            {
                string k = hs[i];
                if (!dictionary.ContainsKey(k))
                    throw new InvalidOperationException("The consistency of homophone dictionary is broken.");

                string[] h = dictionary[k];
                string[] hi = new string[h.Length];
                int count = 0;
                for (int j = 0; j < h.Length; j++)
                {
                    string s = h[j];
                    bool found = false;
                    for (int u = 0; u < hs.Length; u++)
                    {
                        if (i != u && s == hs[u])
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        hi[count++] = s;
                }
                if (count > 0)
                {
                    string[] ch = new string[count];
                    Array.Copy(hi, ch, count);
                    dictionary[k] = ch;
                }
                else
                {
                    dictionary.Remove(k);
                }
            }
            return true;
        }

        /// <summary> 
        /// Determines whether this dictionary contains the given homophones. 
        /// </summary> 
        internal bool IsGroupPresent(string[] homophones)
        {
            if (homophones == null)
                throw new ArgumentNullException("homophones");
            if (homophones.Length < 2)
                throw new ArgumentException("The number of homophones can not be less than " + 2 + ".", "homophones");

            string[] hs = NormalizeHomophones(homophones);
            return Contains(hs);
        }

        /// <summary> 
        /// Determines whether this dictionary contains the given word. 
        /// </summary>
        internal bool ContainsWord(string word)
        {
            string key = word.ToLower(CultureInfo.CurrentCulture);
            return dictionary.ContainsKey(key);
        }

        /// <summary> 
        /// Removes a range of homophone groups. 
        /// </summary> 
        /// <param name="homophones">The collection of homophone groups.</param> 
        /// <exception cref="ArgumentException">The number of homophones in a group can not be less than 2.</exception>
        internal void AddGroups(IEnumerable<string[]> homophones)
        {
            if (homophones == null)
                throw new ArgumentNullException("homophones");

            bool added = false;
            foreach (string[] h in homophones)
            {
                if (RemoveGroup(h))
                    added = true;
            }

            if (added)
                NotifyChanged();
        }

        /// <summary>
        /// Copies another dictionary into this one.
        /// </summary>
        internal override void CopyFrom(DictionaryBase dictionaryBase, bool keepListed)
        {
            base.CopyFrom(dictionaryBase, keepListed);
            dictionary.Clear();
            HomophoneDictionary hd = (HomophoneDictionary)dictionaryBase;
            foreach (KeyValuePair<string, string[]> kv in hd.dictionary)
            {
                dictionary[kv.Key] = (string[])kv.Value.Clone();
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
            using (StreamWriter writer = File.CreateText(filePath))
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
        /// Loads the default homophones from the embedded resource. 
        /// </summary> 
        protected override void LoadDefault()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Search.Dictionaries.Homophones.AmericanEnglishHomophones.txt"))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    Load(reader);
                }
            }
            NotifyChanged();
        }

        /// <summary> 
        /// Merges this dictionary with another dictionary. 
        /// </summary> 
        /// <remarks> 
        /// Merging dictionaries, this dictionary contains union of all homophones from all dictionaries without duplicates. 
        /// </remarks> 
        protected override void Merge(DictionaryBase dictionaryBase)
        {
            HomophoneDictionary hd = (HomophoneDictionary)dictionaryBase;
            if (hd != null)
            {
                if (hd.Count > 0)
                {
                    List<string[]> list = new List<string[]>();
                    foreach (string word in hd)
                    {
                        string[] h = hd.GetHomophones(word);
                        for (int i = 0; i < h.Length; i++)
                            list.Add(new string[] { word, h[i] });
                    }
                    AddRange(list);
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
            foreach (KeyValuePair<string, string[]> kv in dictionary)
            {
                string a = kv.Key;
                for (int i = 0; i < kv.Value.Length; i++)
                {
                    // Filter out duplicates.
                    string b = kv.Value[i];
                    if (a.CompareTo(b) <= 0) // "a" equals or less than "b"
                    {
                        writer.WriteLine(a);
                        writer.WriteLine(b);
                        writer.WriteLine();
                    }
                }
            }
        }

        /// <summary> 
        /// Loads this dictionary from the reader. 
        /// </summary> 
        private void Load(StreamReader reader)
        {
            List<string> list = new List<string>();
            string line;
            while ((line = reader.ReadLine()) != null) // End of text
            {
                string word = line.Trim().ToLower(CultureInfo.CurrentCulture);
                if (word.Length == 0)
                {
                    if (list.Count > 1)
                        AddGroup(list.ToArray());
                    list.Clear();
                }
                else
                {
                    list.Add(word);
                }
            }
            if (list.Count > 1)
                AddGroup(list.ToArray());
        }

        /// <summary> 
        /// Determines whether this dictionary contains normalized homophones. 
        /// </summary> 
        private bool Contains(string[] normalizedHomophones)
        {
            string key = normalizedHomophones[0];
            if (!dictionary.ContainsKey(key))
                return false;

            string[] homophones = dictionary[key];
            for (int i = 1; i < normalizedHomophones.Length; i++)
            {
                bool contains = false;
                string w = normalizedHomophones[i];
                for (int j = 0; j < homophones.Length; j++)
                {
                    if (w == homophones[j])
                    {
                        contains = true;
                        break;
                    }
                }
                if (!contains)
                    return false;
            }
            return true;
        }

        /// <summary> 
        /// Normalizes homophones by calling Trim and ToLower methods for each string. 
        /// </summary> 
        private string[] NormalizeHomophones(string[] homophones)
        {
            string[] nh = new string[homophones.Length];
            for (int i = 0; i < homophones.Length; i++)
            {
                nh[i] = homophones[i].Trim().ToLower(CultureInfo.CurrentCulture);
            }
            return nh;
        }


        #endregion
    }
}
