/*
 * Holds a map from a code point to the code point that replaces it, where a code point with no
 * entry maps to itself. The AddRange overloads drop any pair whose two sides are equal, so the map
 * holds only real changes, and every bulk edit ends with one NotifyChanged call. The map is stored
 * in a big-endian binary layout headed by a magic value of -1 and a format version. Without the
 * magic value, DeserializeReplacementData reads the data as a legacy UTF-8 text of character
 * pairs. Save, Load, Import, Export and the stream methods override DictionaryBase members, with
 * the file name from TransformPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Dictionaries
{
	[ComVisible(false)]
	public class CharacterReplacementDictionary : DictionaryBase, IEnumerable<int>
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<int, int> replacements = new Dictionary<int, int>();

		#region Constructors

		internal CharacterReplacementDictionary(string folder, bool caseSensitive)
			: base(folder, caseSensitive)
		{
		}

		internal CharacterReplacementDictionary()
		{
		}

		#endregion

		public int Count { get { return replacements.Count; } }

		public override DictionaryType DictionaryType { get { return DictionaryType.CharacterReplacementDictionary; } }

		public void AddRange(IEnumerable<KeyValuePair<char, char>> characterReplacements)
		{
			foreach (var pair in characterReplacements)
			{
				// A pair mapping a character to itself removes any existing mapping instead of
				// storing it; otherwise a later pair overwrites an earlier one.
				if (pair.Key == pair.Value)
					replacements.Remove(pair.Key);
				else
					replacements[pair.Key] = pair.Value;
			}
			NotifyChanged();
		}

		public void AddRange(IEnumerable<KeyValuePair<int, int>> characterReplacements)
		{
			foreach (var pair in characterReplacements)
			{
				if (pair.Key == pair.Value)
					replacements.Remove(pair.Key);
				else
					replacements[pair.Key] = pair.Value;
			}
			NotifyChanged();
		}

		public void AddRange(IEnumerable<CharacterReplacementPair> characterReplacements)
		{
			foreach (var replacement in characterReplacements)
				AddReplacePair(replacement);
			NotifyChanged();
		}

		public void AddRange(CharacterReplacementPair[] characterReplacements)
		{
			for (int i = 0; i < characterReplacements.Length; i++)
				AddReplacePair(characterReplacements[i]);
			NotifyChanged();
		}

		public void RemoveRange(IEnumerable<char> characters)
		{
			// Characters without a mapping are skipped silently.
			foreach (var character in characters)
				replacements.Remove(character);
			NotifyChanged();
		}

		public void RemoveRange(IEnumerable<int> codePoints)
		{
			foreach (var codePoint in codePoints)
				replacements.Remove(codePoint);
			NotifyChanged();
		}

		public void RemoveRange(char[] characters)
		{
			for (int i = 0; i < characters.Length; i++)
				replacements.Remove(characters[i]);
			NotifyChanged();
		}

		public void RemoveRange(int[] codePoints)
		{
			for (int i = 0; i < codePoints.Length; i++)
				replacements.Remove(codePoints[i]);
			NotifyChanged();
		}

		/// <summary>
		/// Tests whether this dictionary contains replacement mapping for the specified character.
		/// </summary>
		/// <param name="codePoint">Code point of the character.</param>
		/// <returns><c>True</c> if this dictionary contains at least one character mapping 
		/// from the specified <paramref name="codePoint"/>.</returns>
		public bool Contains(int codePoint)
		{
			return replacements.ContainsKey(codePoint);
		}

		/// <summary>
		/// Returns the code point of the character to which the specified character is mapped. If the specified 
		/// character is not mapped, then the same code point will be returned.
		/// </summary>
		/// <param name="codePoint">Code point of the character.</param>
		/// <returns>Code point of the character to which the specified 
		/// character is mapped, or the same code point if it is not mapped.</returns>
		public int GetReplacement(int codePoint)
		{
			// Only one step is applied: with a→b and b→c, GetReplacement(a) returns b, not c.
			return replacements.ContainsKey(codePoint) ? replacements[codePoint] : codePoint;
		}

		public override void Clear()
		{
			replacements.Clear();
			NotifyChanged();
		}

		public IEnumerator<int> GetEnumerator()
		{
			return replacements.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return replacements.Keys.GetEnumerator();
		}

		#region Internals

		internal override string TransformPath(string folder)
		{
			return Path.Combine(folder, "indexCharacterReplacements.term");
		}

		internal Dictionary<int, int> CopyReplacements()
		{
			return new Dictionary<int, int>(replacements);
		}

		internal override void CopyFrom(DictionaryBase dictionaryBase, bool caseSensitive)
		{
			base.CopyFrom(dictionaryBase, caseSensitive);
			// Copies the other dictionary's map so the two do not share later edits.
			replacements = new Dictionary<int, int>(((CharacterReplacementDictionary)dictionaryBase).replacements);
		}

		internal override void WriteToStream(Stream destination)
		{
			var bytes = SerializeData();
			destination.Write(bytes, 0, bytes.Length);
		}

		internal override void ReadFromStream(Stream stream)
		{
			var bytes = StreamHelper3.ReadAllBytes(stream);
			// The whole map is replaced, not merged, because DeserializeReplacementData assigns a
			// new map.
			DeserializeReplacementData(bytes);
			NotifyChanged();
		}

		protected override void Export(string filePath)
		{
			using (var stream = File.Create(filePath))
			{
				var bytes = SerializeData();
				stream.Write(bytes, 0, bytes.Length);
			}
		}

		protected override void Import(string filePath)
		{
			var bytes = File.ReadAllBytes(filePath);
			DeserializeReplacementData(bytes);
			NotifyChanged();
		}

		protected override void Save()
		{
			var dataBytes = SerializeData();
			File.WriteAllBytes(GetFilePath(), dataBytes);
		}

		protected override void Load()
		{
			var bytes = File.ReadAllBytes(GetFilePath());
			DeserializeReplacementData(bytes);
		}

		void DeserializeData(byte[] bytes)
		{
			// Starts after the 4-byte magic value and 4-byte version, then reads a count and count
			// pairs of big-endian pattern and replacement values.
			int position = 8;
			// Replacement number
			var count = ReadInt32(bytes, position);
			position += 4;
			// Replacement mappings
			var replacements = new Dictionary<int, int>();
			for (int i = 0; i < count; i++)
			{
				var pattern = ReadInt32(bytes, position);
				position += 4;
				var replacement = ReadInt32(bytes, position);
				position += 4;
				// Identity pairs are dropped; a pattern repeated in the file makes Dictionary.Add
				// throw.
				if (pattern != replacement) replacements.Add(pattern, replacement);
			}
			// Check end of file
			if (position != bytes.Length)
				throw new InvalidDataException("The replacement dictionary file is corrupted.");
			// The new map is assigned only after the end-of-data check passes, so corrupted data
			// leaves the current mappings in place.
			this.replacements = replacements;
		}

		void DeserializeData0(byte[] bytes)
		{
			var text = Encoding.UTF8.GetString(bytes);
			// Consecutive UTF-16 characters form pattern/replacement pairs; "aAbB" gives a→A and
			// b→B, and an odd trailing character is ignored.
			var ptn = text.Length / 2;
			var replacements = new Dictionary<int, int>();
			for (int i = 0; i < ptn; i++)
			{
				var position = i * 2;
				char pattern = text[position];
				char replacement = text[position + 1];
				if (pattern != replacement) replacements.Add(pattern, replacement);
			}
			this.replacements = replacements;
		}

		protected override void LoadDefault()
		{
			var defaultReplacementDictionary = new ReplacementTable();
			replacements = defaultReplacementDictionary.GetReplacements();
			NotifyChanged();
		}

		protected override void Merge(DictionaryBase dictionaryBase)
		{
			var dictionary = (CharacterReplacementDictionary)dictionaryBase;
			if (dictionary != null && dictionary.Count > 0)
			{
				// Existing mappings win: a pattern already present keeps its own replacement, and
				// only new patterns are added.
				foreach (var pair in dictionary.replacements)
				{
					if (replacements.ContainsKey(pair.Key))
						continue;
					replacements.Add(pair.Key, pair.Value);
				}
				NotifyChanged();
			}
		}

		/// <summary>
		/// Like AddRange, an identity pair clears the mapping rather than storing it.
		/// </summary>
		void AddReplacePair(CharacterReplacementPair replacement)
		{
			if (replacement.Character == replacement.Replacement)
			{
				replacements.Remove(replacement.Character);
				return;
			}
			replacements[replacement.Character] = replacement.Replacement;
		}

		byte[] SerializeData()
		{
			var dic = CopyReplacements();
			// A 12-byte header (magic value, version, count) plus 8 bytes per pair; two pairs give
			// 28 bytes.
			var bytes = new byte[12 + (8 * dic.Count)];
			int position = 0;
			// Magic number
			WriteInt32(bytes, position, -1);
			position += 4;
			// Format version number
			WriteInt32(bytes, position, 1);
			position += 4;
			// Replacement number
			WriteInt32(bytes, position, dic.Count);
			position += 4;
			// Replacement mappings
			foreach (var replacement in dic)
			{
				var pattern = replacement.Key;
				var replacementValue = replacement.Value;
				WriteInt32(bytes, position, pattern);
				position += 4;
				WriteInt32(bytes, position, replacementValue);
				position += 4;
			}
			// Check end of file
			if (position != bytes.Length)
				throw new InvalidDataException("The replacement dictionary file is corrupted.");
			return bytes;
		}

		void DeserializeReplacementData(byte[] bytes)
		{
			var header = ReadInt32(bytes, 0);
			// A first word other than -1 means there is no header, so the bytes are read as legacy
			// pairs of characters.
			if (header == -1)  // Magic number
			{
				var version = ReadInt32(bytes, 4);
				switch (version)
				{
					case 1:
						DeserializeData(bytes);
						break;
					default:
						ThrowUnsupported(version);
						break;
				}
				return;
			}
			DeserializeData0(bytes);
		}

		static void WriteInt32(byte[] bytes, int position, int value)
		{
			// Big-endian: the most significant byte goes first, matching ReadInt32.
			bytes[position + 0] = (byte)(value >> 24);
			bytes[position + 1] = (byte)(value >> 16);
			bytes[position + 2] = (byte)(value >> 8);
			bytes[position + 3] = (byte)value;
		}

		static int ReadInt32(byte[] bytes, int position)
		{
			return (bytes[position + 0] << 24) | (bytes[position + 1] << 16) | (bytes[position + 2] << 8) | bytes[position + 3];
		}

		static void ThrowUnsupported(int format)
		{
			throw new NotSupportedException("Unsupported replacement dictionary format version: " + format);
		}

		#endregion
	}
}
