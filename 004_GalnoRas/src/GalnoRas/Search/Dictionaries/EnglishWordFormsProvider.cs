/*
 * Builds two lookup tables from fixed groups of English words, each group being an initial form
 * followed by its variants, and answers word-form queries from them. GetWordForms first collects
 * the word and every initial form that lists it, then adds names from the filter registry, expands
 * each collected name into its group's forms, and returns the union without the queried word. The
 * tables are filled only by the constructor, through AddGroups and AddGroup, and are only read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace GalnoRas.Search.Dictionaries
{
    /// <summary>
    /// Provides word forms for English language.
    /// </summary>
    [ComVisible(false)]
    public class EnglishWordFormsProvider : IWordFormsProvider
    {
        public EnglishWordFormsProvider()
        {
            // An initial form repeated within or across these four sources makes AddGroup throw,
            // so the constructor fails.
            this.AddGroups(IrregularWords.Forms);
            this.AddGroups(IrregularPlurals.Pairs);
            this.AddGroups(EnglishPronouns.PronounGroups);
            this.AddGroups(IrregularVerbs.VerbFormGroups);
            filterRegistry = new FilterRegistry();
        }
        /// <summary>
        /// Gets the word forms.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <returns>
        /// The array of word forms.
        /// </returns>
        public string[] GetWordForms(string word)
        {
            Dictionary<string, bool> result1;
            // Both dictionaries act as sets whose values are never read; indexer assignment lets
            // duplicates through without throwing.
            Dictionary<string, bool> result0 = new Dictionary<string, bool>();
            result1 = new Dictionary<string, bool>(40);
            // Stage one: for a group such as go, went, gone, asking for "went" gives the set went,
            // go.
            result0.Add(word, false);
            if (initialsByForm.ContainsKey(word))
            {
                string[] result = initialsByForm[word];
                for (int i = 0; i < result.Length; i++)
                    result0[result[i]] = false;
            }
            filterRegistry.AddMatchingNames(word, result0);
            foreach (string key in result0.Keys)
                result1.Add(key, false);
            // Stage two expands each stage-one name into its variants; continuing the example,
            // "go" adds went and gone.
            foreach (string name in result0.Keys)
            {
                if (formsByInitial.ContainsKey(name))
                {
                    string[] result = formsByInitial[name];
                    for (int i = 0; i < result.Length; i++)
                        result1[result[i]] = false;
                }
                filterRegistry.AddExtraMatchingNames(name, result1);
            }
            // The query is dropped so it never appears in its own result; the example then returns
            // go and gone.
            result1.Remove(word);
            result0.Clear();
            {
                string[] result = new string[result1.Count];
                result1.Keys.CopyTo(result, 0);
                result1.Clear();
                return result;
            }
        }
        void AddGroups(string[][] groups)
        {
            if (groups == null) 
                throw new ArgumentNullException("groups");
            for (int index = 0; index < groups.Length; index++)
            {
                string[] group = groups[index];
                this.AddGroup(group);
            }
        }
        void AddGroup(string[] group)
        {
            if (group == null) 
                throw new ArgumentNullException("group");
            // An initial form needs at least one variant, so a group must hold two or more words.
            if (group.Length < 2) 
                throw new ArgumentException("The number of word forms can not be less than " + 2 + ".", "group");
            string text = group[0];
            if (formsByInitial.ContainsKey(text)) 
                throw new InvalidOperationException("Initial form " + text + " is already contained.");
            string[] dictionary = new string[group.Length - 1];
            for (int index = 1; index < group.Length; index++)
                dictionary[index - 1] = group[index];
            formsByInitial.Add(text, dictionary);
            for (int index = 1; index < group.Length; index++)
            {
                string key = group[index];
                // A form named by several groups keeps every initial form: its array is copied and
                // grown by one each time.
                if (initialsByForm.ContainsKey(key))
                {
                    string[] strArray2 = initialsByForm[key];
                    string[] strArray3 = new string[(strArray2.Length + 1)];
                    for (int index2 = 0; index2 < strArray2.Length; index2++)
                        strArray3[index2] = strArray2[index2];
                    strArray3[strArray2.Length] = text;
                    initialsByForm[key] = strArray3;
                    continue;
                }
                initialsByForm.Add(key, new string[] { text });
            }
        }
        readonly FilterRegistry filterRegistry;
        readonly Dictionary<string, string[]> formsByInitial = new Dictionary<string, string[]>();
        readonly Dictionary<string, string[]> initialsByForm = new Dictionary<string, string[]>();
    }
}
