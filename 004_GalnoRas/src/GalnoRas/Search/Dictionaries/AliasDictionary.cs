using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace GalnoRas.Search.Dictionaries
{

	/// <summary>
	/// Stores a dictionary of aliases.
	/// 
	/// </summary>
	[ComVisible(false)]
	public class AliasDictionary : DictionaryBase, IEnumerable<string>
	{
		/// <summary>
		/// Accepts an optional leading '@' followed by one or more ASCII letters or digits. The
		/// alias is matched as given, before trimming, so surrounding spaces fail this check.
		/// </summary>
		private readonly Regex aliasRegex = new Regex("^(@)?[a-zA-Z0-9]+$", RegexOptions.Compiled);
		/// <summary>
		/// Keys are always normalized: lowercased and starting with '@'.
		/// </summary>
		private readonly Dictionary<string, string> aliases = new Dictionary<string, string>();

		/// <summary>
		/// Gets the count of dictionary entries. 
		/// 
		/// </summary>
		public int Count
		{
			get
			{
				return this.aliases.Count;
			}
		}

		/// <summary>
		/// Gets the type of the dictionary values. 
		/// 
		/// </summary>
		public override DictionaryType DictionaryType
		{
			get
			{
				return DictionaryType.AliasDictionary;
			}
		}

		/// <summary>
		/// Adds aliases to the dictionary using a collection of key/value pairs. 
		/// 
		/// </summary>
		/// 
		/// <param name="pairs">A collection of alias/replacement pairs to add to the dictionary.</param><exception cref="T:System.ArgumentNullException">The collection of pairs is null.</exception><exception cref="T:System.ArgumentException">The collection of pairs contain null alias or null replacement.</exception>
		public void AddRange(IEnumerable<KeyValuePair<string, string>> pairs)
		{
			if (pairs == null)
			{
				throw new ArgumentNullException("pairs");
			}
			// Each pair is validated as it is added. An invalid pair throws after earlier pairs
			// are already stored, and NotifyChanged is then not reached.
			foreach (KeyValuePair<string, string> current in pairs)
			{
				this.AddAlias(current.Key, current.Value);
			}
			this.NotifyChanged();
		}

		/// <summary>
		/// Adds aliases to the dictionary using a collection of key/value pairs. 
		/// 
		/// </summary>
		/// 
		/// <param name="pairs">A collection of alias/replacement pairs to add to the dictionary.</param><exception cref="T:System.ArgumentNullException">The collection of pairs is null.</exception><exception cref="T:System.ArgumentException">The collection of pairs contain null alias or null replacement.</exception>
		public void AddRange(IEnumerable<AliasReplacementPair> pairs)
		{
			if (pairs == null)
			{
				throw new ArgumentNullException("pairs");
			}
			foreach (AliasReplacementPair current in pairs)
			{
				this.AddAlias(current.Alias, current.Replacement);
			}
			this.NotifyChanged();
		}

		/// <summary>
		/// Adds aliases to the dictionary using an array of key/value pairs. 
		/// 
		/// </summary>
		/// 
		/// <param name="pairs">An array of alias/replacement pairs to add to the dictionary.</param><exception cref="T:System.ArgumentNullException">The collection of pairs is null.</exception><exception cref="T:System.ArgumentException">The collection of pairs contain null alias or null replacement.</exception>
		public void AddRange(AliasReplacementPair[] pairs)
		{
			if (pairs == null)
			{
				throw new ArgumentNullException("pairs");
			}
			for (int i = 0; i < pairs.Length; i++)
			{
				AliasReplacementPair aliasReplacementPair = pairs[i];
				this.AddAlias(aliasReplacementPair.Alias, aliasReplacementPair.Replacement);
			}
			this.NotifyChanged();
		}

		/// <summary>
		/// Adds the specifed alias and it's text replacement to the dictionary. 
		/// 
		/// </summary>
		/// 
		/// <param name="alias">The alias to add to the dictionary.</param><param name="text">The string to replace the alias to when indexing. Can not be null.</param>
		public void Add(string alias, string text)
		{
			this.AddAlias(alias, text);
			// Notifies even when the alias already existed and its text was only overwritten.
			this.NotifyChanged();
		}

		/// <summary>
		/// Removes the alias from the dictionary. 
		/// 
		/// </summary>
		/// <returns>
		/// True if the alias is successfully removed; otherwise, false.
		/// </returns>
		/// 
		/// <param name="alias">The alias to remove from the dictionary.</param><exception cref="T:System.ArgumentNullException">The alias is null.</exception>
		public bool Remove(string alias)
		{
			if (alias == null)
			{
				throw new ArgumentNullException("alias");
			}
			// Normalizes the alias, so "Abc", "@abc" and " abc " all address the same entry.
			string key = this.NormalizeAlias(alias);
			bool result = this.aliases.Remove(key);
			if (result)
			{
				this.NotifyChanged();
			}
			return result;
		}

		/// <summary>
		/// Returns the value whether the dictionary contains the given alias. 
		/// 
		/// </summary>
		/// <returns>
		/// True if the alias is in the dictionary; otherwise, false.
		/// </returns>
		/// 
		/// <param name="alias">The alias to locate in the dictionary.</param><exception cref="T:System.ArgumentNullException">The alias is null.</exception>
		public bool Contains(string alias)
		{
			if (alias == null)
			{
				throw new ArgumentNullException("alias");
			}
			string key = this.NormalizeAlias(alias);
			return this.aliases.ContainsKey(key);
		}

		/// <summary>
		/// Gets the text by the given alias. 
		/// If the alias is not presented in the dictionary returns null. 
		/// 
		/// </summary>
		/// <returns>
		/// Text or null.
		/// </returns>
		/// 
		/// <param name="alias">The specified alias. Can not be null.</param>
		public string GetText(string alias)
		{
			if (alias == null)
			{
				throw new ArgumentNullException("alias");
			}
			string key = this.NormalizeAlias(alias);
			if (this.aliases.ContainsKey(key))
			{
				return this.aliases[key];
			}
			return null;
		}

		/// <summary>
		/// Clears all key/value pairs. 
		/// 
		/// </summary>
		public override void Clear()
		{
			this.aliases.Clear();
			this.NotifyChanged();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the dictionary. 
		/// 
		/// </summary>
		/// <returns>
		/// An enumerator that can be used to iterate through the dictionary.
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public IEnumerator<string> GetEnumerator()
		{
			// Yields the normalized keys, so every alias comes back lowercased with a leading '@'.
			return this.aliases.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.aliases.Keys.GetEnumerator();
		}

		internal override string TransformPath(string folderPath)
		{
			return Path.Combine(folderPath, "indexAliases.term");
		}

		internal string ReplaceAliases(string source)
		{
			string text = source;
			foreach (KeyValuePair<string, string> current in this.aliases)
			{
				// An alias is replaced only when bounded by the start, '(' or whitespace on the
				// left and by ')', whitespace or the end on the right. With "@ny" mapped to "New
				// York", "(@ny)" becomes "(New York)" and "@nyc" is untouched. Aliases are applied
				// one after another, so text inserted by one replacement can be matched by a later
				// alias.
				text = Regex.Replace(text, "(^|\\(|\\s+)(" + current.Key + ")(\\)|\\s+|$)", m => m.Groups[1].Value + current.Value + m.Groups[3].Value);
			}
			return text;
		}

		internal override void CopyFrom(DictionaryBase source, bool flag)
		{
			// source must be an AliasDictionary, or the cast throws. The existing entries are
			// replaced, and no change notification is raised.
			base.CopyFrom(source, flag);
			this.aliases.Clear();
			foreach (KeyValuePair<string, string> current in ((AliasDictionary)source).aliases)
			{
				this.aliases[current.Key] = current.Value;
			}
		}

		internal override void WriteToStream(Stream stream)
		{
			// Disposing the writer also closes the given stream.
			using (StreamWriter streamWriter = new StreamWriter(stream))
			{
				this.WriteEntries(streamWriter, false);
			}
		}

		internal override void ReadFromStream(Stream stream)
		{
			// Disposing the reader also closes the given stream.
			using (StreamReader streamReader = new StreamReader(stream))
			{
				this.ReadEntries(streamReader, false);
			}
			this.NotifyChanged();
		}

		/// <summary>
		/// Represents a method that exports the internal database to the specified file. 
		/// 
		/// </summary>
		/// <param name="filePath">File path.</param>
		protected override void Export(string filePath)
		{
			using (StreamWriter streamWriter = File.CreateText(filePath))
			{
				this.WriteEntries(streamWriter, false);
			}
		}

		/// <summary>
		/// Represents a method that imports a dictionary from the specified file.
		/// 
		/// </summary>
		/// <param name="filePath">File path.</param>
		protected override void Import(string filePath)
		{
			using (StreamReader streamReader = File.OpenText(filePath))
			{
				this.ReadEntries(streamReader, false);
			}
			this.NotifyChanged();
		}

		/// <summary>
		/// Represents a method that loads the values of the dictionary from the database file. 
		/// 
		/// </summary>
		protected override void Load()
		{
			using (StreamReader streamReader = File.OpenText(this.GetFilePath()))
			{
				// The database file stores replacements Base64-encoded (as Save writes them),
				// while Export and Import use plain text. The two formats are not interchangeable.
				this.ReadEntries(streamReader, true);
			}
		}

		/// <summary>
		/// Represents a method that saves the values of the dictionary to the database file. 
		/// 
		/// </summary>
		protected override void Save()
		{
			using (StreamWriter streamWriter = new StreamWriter(this.GetFilePath(), false))
			{
				this.WriteEntries(streamWriter, true);
			}
		}

		/// <summary>
		/// Represents a method that loads default values of the dictionary. 
		/// 
		/// </summary>
		protected override void LoadDefault()
		{
		}

		/// <summary>
		/// Represents a method that merges a new dictionary to the existing dictionary. 
		/// 
		/// </summary>
		/// <param name="dictionaryBase">The new dictionary.</param>
		protected override void Merge(DictionaryBase dictionaryBase)
		{
			AliasDictionary aliasDictionary = (AliasDictionary)dictionaryBase;
			// A dictionary of another type makes the cast throw; only a null argument reaches the
			// null check. Existing keys win, so only aliases not already present are added.
			if (aliasDictionary != null && aliasDictionary.Count > 0)
			{
				foreach (KeyValuePair<string, string> current in aliasDictionary.aliases)
				{
					if (!this.aliases.ContainsKey(current.Key))
					{
						this.aliases.Add(current.Key, current.Value);
					}
				}
				this.NotifyChanged();
			}
		}

		/// <summary>
		/// Each entry is the key line, then the value line, then a blank line. Base64 values
		/// contain no line breaks, whereas a plain value with a line break or blank line will not
		/// read back as one entry.
		/// </summary>
		private void WriteEntries(StreamWriter writer, bool encode)
		{
			foreach (KeyValuePair<string, string> current in this.aliases)
			{
				writer.WriteLine(current.Key);
				string value = encode ? Convert.ToBase64String(Encoding.UTF8.GetBytes(current.Value)) : current.Value;
				writer.WriteLine(value);
				writer.WriteLine();
			}
		}

		private void ReadEntries(StreamReader reader, bool decode)
		{
			List<string> list = new List<string>();
			while (!reader.EndOfStream)
			{
				// Lines are trimmed, so a replacement loses its leading and trailing spaces. A
				// blank line closes an entry; a group of one line is dropped, and lines after the
				// second are ignored.
				string text = reader.ReadLine().Trim();
				if (text.Length == 0)
				{
					if (list.Count > 1)
					{
						string value;
						if (decode)
						{
							byte[] bytes = Convert.FromBase64String(list[1]);
							value = Encoding.UTF8.GetString(bytes);
						}
						else
						{
							value = list[1];
						}
						// Stored keys begin with '@', which the alias pattern allows, so written
						// entries pass validation again on reading.
						this.AddAlias(list[0], value);
					}
					list.Clear();
				}
				else
				{
					list.Add(text);
				}
			}
			// Adds the last entry when the input does not end with a blank line.
			if (list.Count > 1)
			{
				string text2;
				if (decode)
				{
					byte[] bytes2 = Convert.FromBase64String(list[1]);
					text2 = Encoding.UTF8.GetString(bytes2);
				}
				else
				{
					text2 = list[1];
				}
				this.AddAlias(list[0], text2);
			}
		}

		private string NormalizeAlias(string alias)
		{
			// Lowercases with the current culture, then ensures a leading '@': "Abc" becomes
			// "@abc".
			string text = alias.Trim().ToLower(CultureInfo.CurrentCulture);
			if (!text.StartsWith("@"))
			{
				return "@" + text;
			}
			return text;
		}

		private void AddAlias(string alias, string text)
		{
			if (alias == null)
			{
				throw new ArgumentNullException("alias");
			}
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			if (!this.aliasRegex.IsMatch(alias))
			{
				throw new ArgumentException("Alias can only contain characters from the ranges a-b and 0-9.", "alias");
			}
			string key = this.NormalizeAlias(alias);
			// A duplicate alias overwrites the earlier text, so the last one added wins.
			this.aliases[key] = text;
		}

		internal AliasDictionary(string path, bool flag) : base(path, flag)
		{
		}

		internal AliasDictionary()
		{
		}
	}
}
