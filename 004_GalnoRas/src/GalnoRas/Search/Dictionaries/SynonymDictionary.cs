using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Dictionaries
{
	/// <summary>
	/// Represents an entity that stores synonyms.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A synonym group is a set of words that represent similar concepts in case of 
	/// sensing them from a general point of view but may differ from the subtle points 
	/// of the concepts.
	/// </para>
	/// <para>
	/// A dictionary of synonyms is a collection of groups of words with similar meaning.
	/// It is able to expand the query with words having similar meaning expressed 
	/// differently if they are not contained in the query.
	/// </para>
	/// <para>
	/// For example, the following query does not match the document which contains
	/// the word "mammal" if the dictionary of synonyms do not map the word "mammal" 
	/// with the word "animal".
	/// <code>
	/// animal
	/// </code>
	/// </para>
	/// <para>
	/// The term dictionary doesn't exactly map mentioned words so we couldn't
	/// simply map "mammal" with "animal" using term replacements or additions. 
	/// We could not be sure that the documents containing the word "animal" should 
	/// also contain the word "mammal", and vice versa.
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	public class SynonymDictionary : DictionaryBase, IEnumerable<String>
	{
		/// <summary>
		/// A group needs two words, since one word has nothing to be a synonym of. The checks
		/// compare with 2 directly and use this only in messages.
		/// </summary>
		private const int minGroupLen = 2;

		/// <summary>
		/// Persistent dictionary
		/// </summary>
		/// <remarks>
		/// !!! All words and phrases in this dictionary MUST be lower case !!!
		/// </remarks>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Dictionary<string, string[]> _synonyms = new Dictionary<string, string[]>();

		/// <summary>
		/// Returned for every unknown word, so no array is allocated for each miss.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static readonly string[] _emptyArray = new string[0];

#region Construction

		internal SynonymDictionary(string name, bool isPredefined) 
			: base(name, isPredefined) {}

		internal SynonymDictionary()
			: base()
		{ }

#endregion

#region Public methods

		/// <summary>
		/// Gets the number of words in the dictionary.
		/// </summary>
		public int Count
		{
			// Counts distinct words, not groups: one group of three words gives 3.
			get { return _synonyms.Count; }
		}

		/// <summary>
		/// Gets the dictionary type.
		/// </summary>
		public override DictionaryType DictionaryType
		{
			get { return DictionaryType.SynonymDictionary; }
		}

		/// <summary>
		/// Adds synonyms to the dictionary.
		/// </summary>
		/// <param name="synonyms">Collection of synonyms.</param>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="synonyms"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// The group number is invalid.
		/// </exception>
		/// <see cref="Count"/>
		public void AddRange(IEnumerable<String[]> synonyms)
		{
			if (synonyms == null)
				throw new ArgumentNullException("synonyms");

			var changed = false;
			foreach (var group in synonyms)
			{
				if (!AddGroup(group))
					continue;

				changed = true;
			}

			// Raised once per call, and only if a group changed something. If a later group
			// throws, the earlier groups stay added and no notification is sent.
			if (changed)
				NotifyChanged();
		}

		/// <summary>
		/// Adds synonyms to the dictionary.
		/// </summary>
		/// <param name="synonyms">List of synonym groups</param>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="synonyms"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// The group number is invalid.
		/// </exception>
		/// <see cref="AddRange(IEnumerable{String[]})"/>
		public void AddRange(String[][] synonyms)
		{
			if (synonyms == null)
				throw new ArgumentNullException("synonyms");

			var changed = false;
			for (var i = 0; i < synonyms.Length; ++i)
			{
				var group = synonyms[i];
				if (!AddGroup(group))
					continue;

				changed = true;
			}

			if (changed)
				NotifyChanged();
		}

		/// <summary>
		/// This method remove all elements from the dictionary.
		/// </summary>
		/// <remarks>
		/// You do not need to call Clear. If you want to populate the dictionary
		/// with contents of text file you can just call the AddRange method.
		/// </remarks>
		public override void Clear()
		{
			_synonyms.Clear();
			NotifyChanged();
		}

		/// <summary>
		/// Returns all synonyms.
		/// </summary>
		/// <param name="word">A sample word.</param>
		/// <returns>
		/// Synonyms comprising a group with <paramref name="word"/>.
		/// </returns>
		public string[] GetSynonyms(string word)
		{
			// Obtain synonym group by word
			if (_synonyms.ContainsKey(word))
				return _synonyms[word];
			
			// No synonyms found
			return _emptyArray; 
		}

		/// <summary>
		/// Returns all synonym groups contaning the specified word.
		/// </summary>
		/// <param name="word">A sample word.</param>
		/// <returns>
		/// Synonyms comprising a group with <paramref name="word"/>.
		/// </returns>
		public string[][] GetSynonymGroups(string word)
		{
			// Rebuilds the groups around word from the flat word-to-synonyms map. Each pending
			// synonym seeds a group, and every other synonym that is a synonym of all current
			// members joins it and is no longer pending. For example, after adding {a,b,c} and
			// {a,d}, "a" maps to [b,c,d] and the result is [a,d] and [a,b,c]. An unknown word
			// gives an empty array.
			var groups = new List<string[]>();
			var synonyms = GetSynonyms(word);
			var addings = new List<string>(synonyms);
			while (addings.Count > 0)
			{
				var k = addings.Count - 1;
				var newGroupWord = addings[k];
				addings.RemoveAt(k);

				var newGroup = new List<string>();
				newGroup.Add(newGroupWord);

				for (var i = 0; i < synonyms.Length; ++i)
				{
					var synonym = synonyms[i];

					// No need for self-addition
					if (synonym == newGroupWord)
						continue;

					var canBeAdded = true;
					foreach (var oldGroupWord in newGroup)
					{
						//считываем синонимы группы
						var groupOfOldGroupWordSynonyms = GetSynonyms(oldGroupWord);
						// A candidate must be a synonym of every word already in the group, so
						// every group returned has all of its words as synonyms of each other.
						if (!OrderedNameList.Contains(groupOfOldGroupWordSynonyms, synonym))
						{
							canBeAdded = false;
							break;
						}
					}

					if (!canBeAdded)
						continue;

					addings.Remove(synonym);
					newGroup.Add(synonym);
				}

				// Add initial word to the list of synonyms
				newGroup.Add(word);

				// Sort in lexicographical order
				var groupArr = newGroup.ToArray();
				// Ordinal sort gives the same order whatever the culture.
				Array.Sort(groupArr, StringComparer.Ordinal);

				groups.Add(groupArr);
			}
			return groups.ToArray();
		}

		/// <summary>
		/// Returns all synonym groups.
		/// </summary>
		/// <returns>
		/// All synonym groups of the dictionary.
		/// </returns>
		public string[][] GetAllSynonymGroups()
		{
			string[] synonyms = null;
			string word = null;
			var addings = new List<string>();
			// Used as a set of groups; the bool value is never read.
			var groups = new Dictionary<OrderedNameList, bool>();
			foreach (var key in _synonyms.Keys)
			{
				word = key;
				synonyms = GetSynonyms(word);
				addings = new List<string>(synonyms);

				while (addings.Count > 0)
				{
					var k = addings.Count - 1;
					var newGroupWord = addings[k];
					addings.RemoveAt(k);

					var newGroup = new List<string>();
					newGroup.Add(newGroupWord);

					for (var i = 0; i < synonyms.Length; ++i)
					{
						var synonym = synonyms[i];
						
						// No need for self-addition
						if (synonym == newGroupWord)
							continue;

						var canBeAdded = true;
						foreach (var oldGroupWord in newGroup)
						{
							//считываем синонимы группы
							var groupOfOldGroupWordSynonyms = GetSynonyms(oldGroupWord);
							if (!OrderedNameList.Contains(groupOfOldGroupWordSynonyms, synonym))
							{
								canBeAdded = false;
								break;
							}
						}

						if (!canBeAdded)
							continue;

						addings.Remove(synonym);
						newGroup.Add(synonym);
					}
					
					// Add initial word to the list of synonyms
					newGroup.Add(word);

					// Put the group of synonyms into the list of groups
					groups[new OrderedNameList(newGroup)] = false;
				}
			}

			// Convert results to the array of arrays of strings
			var resultList = new string[groups.Count][];
			var j = 0;
			foreach (var kvp in groups.Keys)
			{
				resultList[j] = kvp.GetNames();
				++j;
			}
			return resultList;
		}

		/// <summary>
		/// Implements the interface IEnumerable&lt;String&gt;.
		/// </summary>
		/// <returns>
		/// IEnumerator&lt;String&gt; that gives access to all elements of the dictionary.
		/// </returns>
		public new IEnumerator<String> GetEnumerator()
		{
			return _synonyms.Keys.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _synonyms.Keys.GetEnumerator();
		}

#endregion

#region DictionaryBase overrides

		internal override string TransformPath(string dictesDir)
		{
			return Path.Combine(dictesDir, "indexSynonyms.term");
		}

		/// <summary>
		/// Checks whether the dictionary contains the specified group of synonyms.
		/// </summary>
		/// <param name="synonyms">A group of synonyms.</param>
		/// <returns>
		/// True if all words of the group are synonyms of its first word.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="synonyms"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// The group number is invalid.
		/// </exception>
		internal bool ContainsSynonyms(string[] synonyms)
		{
			if (synonyms == null)
				throw new ArgumentNullException("synonyms");
			if (synonyms.Length < 2)
				throw new ArgumentException("The number of synonyms can not be less than " + minGroupLen + ".", "synonyms");

			var group = PreprocessGroup(synonyms);
			// Only checks that each word is a synonym of the first. [a,b,d] passes after adding
			// {a,b,c} and {a,d}, although b and d are not synonyms.
			return VerifyConsistent(group);
		}

		internal bool ContainsWord(string word)
		{
			// Lowercases the word, unlike GetSynonyms, whose caller must pass the stored
			// lower-case form.
			var lword = word.ToLower(CultureInfo.CurrentCulture);
			return _synonyms.ContainsKey(lword);
		}

		/// <summary>
		/// Removes an array of groups of words from the list of synonyms.
		/// </summary>
		/// <param name="synonyms">An array of synonym groups.</param>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="synonyms"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// The group number is invalid.
		/// </exception>
		internal void RemoveRange(IEnumerable<String[]> synonyms)
		{
			if (synonyms == null)
				throw new ArgumentNullException("synonyms");

			var changed = false;
			foreach (var sgroup in synonyms)
			{
				if (!RemoveGroup(sgroup))
					continue;

				changed = true;
			}

			if (changed)
				NotifyChanged();
		}

		protected override void Merge(DictionaryBase dictionaryBase)
		{
			// A source of another dictionary type makes this cast throw. A null argument passes
			// the cast and is skipped by the check below.
			var voc = (SynonymDictionary)dictionaryBase;
			if (voc != null)
			{
				if (voc.Count > 0)
				{
					var groups = new List<string[]>();
					// Each word is re-added paired with each of its synonyms. AddRange then
					// unions these pairs into this dictionary.
					foreach (var k in voc)
					{
						var synonyms = voc.GetSynonyms(k);
						for (var i = 0; i < synonyms.Length; ++i)
							groups.Add(new[] { k, synonyms[i] });
					}

					AddRange(groups);
				}
			}
		}

		protected override void Export(string filePath)
		{
			using (var sw = File.CreateText(filePath))
			{
				WriteList(sw);
			}
		}

		internal override void CopyFrom(DictionaryBase dictionaryBase, bool notify)
		{
			base.CopyFrom(dictionaryBase, notify);
			_synonyms.Clear();
			foreach (var kvPair in ((SynonymDictionary)dictionaryBase)._synonyms)
			{
				// Arrays are cloned so that later edits to one dictionary do not change the other.
				_synonyms[kvPair.Key] = (string[])kvPair.Value.Clone();
			}
		}

		internal override void WriteToStream (Stream dsw)
		{
			// Disposing the writer also closes the caller's stream.
			using (var sw = new StreamWriter (dsw))
			{
				WriteList(sw);
			}
		}

		internal override void ReadFromStream (Stream dsr)
		{
			// Disposing the reader closes the caller's stream.
			using (var sr = new StreamReader (dsr))
			{
				ReadList(sr);
			}
			NotifyChanged();
		}

		protected override void Import (string filePath)
		{
			using (var sr = File.OpenText(filePath))
			{
				ReadList(sr);
			}
			NotifyChanged();
		}

#region Internal implementation

		/// <summary>
		/// Saves the index dictionaries state to the file.
		/// </summary>
		protected override void Save()
		{
			// Overwrites any existing file.
			using (var synSW = new StreamWriter(GetFilePath(), false))
			{
				WriteList(synSW);
			}
		}
		
		/// <summary>
		/// Loads the index dictionaries state from the file.
		/// </summary>
		protected override void Load()
		{
			using (var synSR = File.OpenText(GetFilePath()))
			{
				ReadList(synSR);
			}			
		}

		/// <summary>
		/// Loads the default synonyms from the embedded resource file.
		/// </summary>
		protected override void LoadDefault()
		{
			// A missing resource yields null, and the StreamReader constructor then throws.
			using (var str = Assembly.GetExecutingAssembly().GetManifestResourceStream("GalnoRas.Search.Dictionaries.Synonyms.EnglishSynonyms.txt"))
			using (var synSR = new StreamReader(str))
			{
				ReadList(synSR);
			}
			NotifyChanged();
		}
		
		#region private methods

		private bool AddGroup(string[] synonyms)
		{
			var minLength = 0;
			if (synonyms == null)
				throw new ArgumentNullException("synonyms");

			if (synonyms.Length < 2)
			{
				var message = "The number of synonyms can not be less than ";
				minLength = minGroupLen;
				throw new ArgumentException(message + minLength.ToString() + ".", "synonyms");
			}
			var group = PreprocessGroup(synonyms);

			var changed = false;
			var gword = "";
			var synUnion = new string[0];

			// At most Length - 1 words can be missing for one key, so this buffer never overflows.
			var allGroupWordsAdded = new string[group.Length];

			for (var i = 0; i < group.Length; ++i)
			{
				gword = group[i];
				var count = 0;
				// Check if the dictionary contains the word-key
				if (_synonyms.ContainsKey(gword))
				{
					// Check words in the group and add missing words
					synUnion = _synonyms[gword];
					for (var j = 0; j < group.Length; j++)
					{
						if (i == j)
							continue;
						var gwordToCheck = group[j];
						var wordFound = false;
						for (var k = 0; k < synUnion.Length; k++)
						{
							if (gwordToCheck == synUnion[k])
							{
								wordFound = true;
							}
						}

						if (wordFound)
						{
						}
						else
						{
							allGroupWordsAdded[count] = gwordToCheck;
							count++;
						}
					}

					if (count > 0)
					{
						changed = true;

						// Insert all new words into the synonym group
						var res = new string[synUnion.Length + count];
						Array.Copy(synUnion, res, synUnion.Length);
						Array.Copy(allGroupWordsAdded, 0, res, synUnion.Length, count);
						// Replaces the array rather than growing it in place. Arrays already
						// handed out by GetSynonyms keep their old contents.
						_synonyms[gword] = res;
					}
				}
				else
				{
					// Add new word-synonyms pair
					var grLen = group.Length - 1;
					var syns = new string[grLen];
					// Copies the group without its own word: for [a,b,c] and i = 1 this gives
					// [a,c].
					Array.Copy(group, syns, i);
					Array.Copy(group, i + 1, syns, i, syns.Length - i);
					_synonyms.Add(gword, syns);
					changed = true;
				}
			}

			return changed;
		}

		/// <summary>
		/// Removes a group of words from the list of synonyms.
		/// </summary>
		/// <param name="synonyms">A group of synonyms.</param>
		/// <returns>
		/// True if the group was found in the dictionary and removed.
		/// </returns>
		private bool RemoveGroup(string[] synonyms)
		{
			var minLength = 0;
			if (synonyms == null)
				throw new ArgumentNullException("synonyms");

			if (synonyms.Length < 2)
			{
				var message = "The number of synonyms can not be less than ";
				minLength = minGroupLen;
				throw new ArgumentException(message + minLength.ToString() + ".", "synonyms");
			}
			var group = PreprocessGroup(synonyms);
			if (!VerifyConsistent(group))
				return false;

			for (var i = 0; i < group.Length; ++i)
			{
				var gword = group[i];
				// The map is symmetric, so every word that VerifyConsistent found next to group[0]
				// must also be a key.
				if (!_synonyms.ContainsKey(gword))
					throw new InvalidOperationException("The consistency of synonym dictionary is broken.");

				var syns = _synonyms[gword];
				var removingResults = new string[syns.Length];
				var index = 0;
				// Keeps only the synonyms outside the group. Pairs are not tracked per group, so a
				// pair shared with another group is removed too.
				for (var j = 0; j < syns.Length; ++j)
				{
					var s = syns[j];
					var found = false;
					for (var k = 0; k < group.Length; ++k)
					{
						if (i == k || s != group[k])
							continue;

						found = true;
						break;
					}

					if (found)
					{
					}
					else
					{
						removingResults[index] = s;
						++index;
					}
				}

				if (index > 0)
				{
					var removeRes = new string[index];
					Array.Copy(removingResults, removeRes, index);
					_synonyms[gword] = removeRes;
				}
				else
				{
					// A word left with no synonyms is dropped, so no key ever maps to an empty
					// array.
					_synonyms.Remove(gword);
				}
			}

			return true;
		}

		private void WriteList(StreamWriter synSW)
		{
			string firstWord = null; // the starting word of the synonym group

			foreach (var item in _synonyms)
			{
				// Key of synonyms hashtable // word
				firstWord = item.Key;
				for (var i = 0; i < item.Value.Length; i++)
				{
					var otherWord = item.Value[i];

					// Each pair is stored under both of its words, so only the copy whose key
					// sorts first is written. Groups are saved as two-word groups: {a,b,c} becomes
					// a/b, a/c and b/c, each followed by a blank line. ReadList rebuilds the same
					// pairs from this.
					if (firstWord.CompareTo(otherWord) <= 0)
					{
						// If "firstword" is the dominating one in lexicographic sense, 
						// then add "firstword" as the first one to the group
						synSW.WriteLine(firstWord);
						synSW.WriteLine(otherWord);
						synSW.WriteLine();
					}
				}
			}
		}

		private void ReadList(StreamReader synSR)
		{
			var group = new List<string>();
			string line;
			while ((line = synSR.ReadLine()) != null)
			{
				// Reading adds to the current content; nothing is cleared first.
				var trLine = line.Trim().ToLower(CultureInfo.CurrentCulture);
				if (trLine.Length == 0)
				{
					// An empty line closes the current group
					if (group.Count > 1)
						AddGroup(group.ToArray());
					group.Clear();
				}
				else
				{
					group.Add(trLine);
				}
			}

			// A last group with no trailing blank line is still added. Single-word groups are
			// dropped here because AddGroup throws on them.
			if (group.Count > 1)
				AddGroup(group.ToArray());
		}

		/// <summary>
		/// Expects at least one word; callers reject groups shorter than two.
		/// </summary>
		private bool VerifyConsistent(string[] group)
		{
			var gword = group[0];
			if (!_synonyms.ContainsKey(gword))
				return false;

			var syns = _synonyms[gword];
			for (var i = 1; i < group.Length; ++i)
			{
				var s = group[i];
				var found = false;
				for (var j = 0; j < syns.Length; ++j)
				{
					if (s != syns[j]) 
						continue;

					found = true;
					break;
				}
				if (!found)
				{
					return false;
				}
			}
			return true;
		}

		private string[] PreprocessGroup(string[] group)
		{
			var gr = new string[group.Length];
			for (int i = 0; i < group.Length; ++i)
			{
				// Trims and lowercases each word to keep the lower-case rule on keys. The result
				// depends on the current culture. A null word throws.
				gr[i] = group[i].Trim().ToLower(CultureInfo.CurrentCulture);
			}
			return gr;
		}

		#endregion

		#endregion

#endregion
	}
}
