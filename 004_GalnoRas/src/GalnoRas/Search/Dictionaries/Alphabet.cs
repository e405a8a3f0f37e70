/*
 * Maps Unicode code points to a CharacterType and uses that map to split text into runs of word
 * characters, treating any code point not in the map as a separator. Edits go through
 * SetCharacter, which removes a code point when it is set to Separator, and each batch method ends
 * with one NotifyChanged call. SerializeData writes the map in a version-3 binary layout, and the
 * stream reader also accepts the older fixed-table versions 1 and 2. Save, Load, Import, Export
 * and the stream methods override DictionaryBase members, with the file name supplied by
 * TransformPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Dictionaries
{
	[ComVisible(false)]
	public class Alphabet : DictionaryBase, IEnumerable<int>
	{
		/// <summary>
		/// Code point to type; a missing key reads as Separator, so SetCharacter and the readers
		/// leave Separator entries out of the map.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		Dictionary<int, CharacterType> characters = new Dictionary<int, CharacterType>();

		#region Constructors

		internal Alphabet(string folder, bool caseSensitive)
			: base(folder, caseSensitive)
		{
		}

		internal Alphabet()
		{
		}

		#endregion

		/// <summary>
		/// Gets type of specified character according to the list of characters in this dictionary.
		/// </summary>
		/// <param name="character">Character.</param>
		/// <returns>Character type from this dictionary or <see cref="CharacterType.Separator"/> 
		/// if character is not presented in the dictionary.</returns>
		public CharacterType GetCharacterType(char character)
		{
			return characters.ContainsKey(character) ? characters[character] : CharacterType.Separator;
		}

		/// <summary>
		/// Gets type of specified character according to the list of characters in this dictionary.
		/// </summary>
		/// <param name="codePoint">Code point of the character.</param>
		/// <returns>Character type from this dictionary or <see cref="CharacterType.Separator"/> 
		/// if character is not presented in the dictionary.</returns>
		public CharacterType GetCharacterType(int codePoint)
		{
			return characters.ContainsKey(codePoint) ? characters[codePoint] : CharacterType.Separator;
		}

		/// <summary>
		/// Gets type of character, code point of which is specified in the string according to the list of characters in this dictionary.
		/// </summary>
		/// <param name="character">Character.</param>
		/// <returns>Character type from this dictionary or <see cref="CharacterType.Separator"/> 
		/// if character is not presented in the dictionary.</returns>
		public CharacterType GetCharacterType(string character)
		{
			// Only the first code point is looked up; a surrogate pair at index 0 is combined, so
			// a string holding one supplementary character finds that character rather than its
			// high surrogate.
			var codePoint = char.ConvertToUtf32(character, 0);
			return this.characters.ContainsKey(codePoint) ? this.characters[codePoint] : CharacterType.Separator;
		}

		/// <summary>
		/// Returns number of characters in this list.
		/// </summary>
		public int Count { get { return characters.Count; } }

		public override DictionaryType DictionaryType { get { return DictionaryType.Alphabet; } }

		public void SetRange(char[] characters, CharacterType type)
		{
			foreach (var character in characters)
				SetCharacter(character, type);
			// Listeners are notified once for the whole batch, even if no entry actually changed.
			NotifyChanged();
		}

		public void SetRange(string[] characters, CharacterType type)
		{
			foreach (var ch in characters)
			{
				// Each string contributes only its first code point; any further characters in it
				// are ignored.
				var cp = char.ConvertToUtf32(ch, 0);
				SetCharacter(cp, type);
			}
			NotifyChanged();
		}

		public void SetRange(int[] codePoints, CharacterType type)
		{
			foreach (var codePoint in codePoints)
				SetCharacter(codePoint, type);
			NotifyChanged();
		}

		public override void Clear()
		{
			characters.Clear();
			NotifyChanged();
		}

		public IEnumerator<int> GetEnumerator()
		{
			// Yields the code points that have an entry, in no defined order.
			return characters.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return characters.Keys.GetEnumerator();
		}

		#region Internals

		internal override string TransformPath(string folder)
		{
			return Path.Combine(folder, "indexAlphabet.term");
		}

		internal Dictionary<int, CharacterType> CopyCharacterTypes()
		{
			return new Dictionary<int, CharacterType>(characters);
		}

		internal bool HasCharacterType(int codePoint)
		{
			// The explicit Separator check keeps the answer false for any Separator entry that
			// reached the map without going through SetCharacter.
			return characters.ContainsKey(codePoint) && characters[codePoint] != CharacterType.Separator;
		}

		/// <summary>
		/// Returns each maximal run of non-separator code points as its own array; for "ab c" with
		/// a, b and c in the map, the runs are [a,b] and [c].
		/// </summary>
		internal List<int[]> GetCharacterRuns(string text)
		{
			var cps = CodePointConverter.ToCodePoints(text);
			// The scan uses a copy, so the lookup set stays fixed for the whole pass even if the
			// alphabet is edited meanwhile.
			var chs = new Dictionary<int, CharacterType>(characters);
			var list = new List<int[]>();
			int wordIndex = -1;
			bool wordChars = false;
			for (int i = 0; i < cps.Length; i++)
			{
				var cp = cps[i];
				CharacterType cpType;
				var chChars = chs.TryGetValue(cp, out cpType) && cpType != CharacterType.Separator;
				// A change of state marks a boundary: leaving a word emits the slice from
				// wordIndex up to i, and entering one records its start.
				if (wordChars != chChars)
				{
					if (wordChars)
					{
						var word = CodePointConverter.CopyIntSlice(cps, wordIndex, i - wordIndex);
						list.Add(word);
					}
					else
					{
						wordIndex = i;
					}
					wordChars = chChars;
				}
			}
			// A word that reaches the end of the text has no following separator to close it, so
			// it is emitted here.
			if (wordChars)
			{
				var lastWord = CodePointConverter.CopyIntSlice(cps, wordIndex, cps.Length - wordIndex);
				list.Add(lastWord);
			}
			return list;
		}

		internal override void CopyFrom(DictionaryBase dictionaryBase, bool caseSensitive)
		{
			base.CopyFrom(dictionaryBase, caseSensitive);
			// The other alphabet's map is copied, so later edits to either dictionary do not show
			// in the other.
			characters = new Dictionary<int, CharacterType>(((Alphabet)dictionaryBase).characters);
		}

		internal override void WriteToStream(Stream destination)
		{
			var bytes = SerializeData();
			destination.Write(bytes, 0, bytes.Length);
		}

		internal override void ReadFromStream(Stream data)
		{
			// Reads straight into the live map without clearing it, so file entries are added to
			// or overwrite existing ones.
			DeserializeData(data, characters);
			NotifyChanged();
		}

		protected override void Export(string fileName)
		{
			var bytes = SerializeData();
			File.WriteAllBytes(fileName, bytes);
		}

		protected override void Import(string filePath)
		{
			using (var stream = File.OpenRead(filePath))
			{
				DeserializeData(stream, characters);
				NotifyChanged();
			}
		}

		protected override void Save()
		{
			var bytes = SerializeData();
			File.WriteAllBytes(GetFilePath(), bytes);
		}

		protected override void Load()
		{
			// Reads into a fresh map and swaps it in only after reading succeeds, so a failed read
			// leaves the current map untouched.
			var characters = new Dictionary<int, CharacterType>();
			using (var inputStream = File.OpenRead(GetFilePath()))
			{
				DeserializeData(inputStream, characters);
				this.characters = characters;
			}
		}

		protected override void LoadDefault()
		{
			var defaultAlphabet = new AlphabetBuilder();
			characters = defaultAlphabet.GetCharacterTypes();
			NotifyChanged();
		}

		/// <summary>
		/// Union of both maps; a code point present in both gets the result of CombineCharacters.
		/// </summary>
		protected override void Merge(DictionaryBase dictionaryBase)
		{
			var dictionary = (Alphabet)dictionaryBase;
			if (dictionary != null && dictionary.Count > 0)
			{
				foreach (var pair in dictionary.characters)
				{
					if (characters.ContainsKey(pair.Key))
						characters[pair.Key] = CombineCharacters(characters[pair.Key], pair.Value);
					else
						characters.Add(pair.Key, pair.Value);
				}
				NotifyChanged();
			}
		}

		static CharacterType CombineCharacters(CharacterType type1, CharacterType type2)
		{
			// The type with the larger underlying enum value wins.
			return (CharacterType)Math.Max((int)type1, (int)type2);
		}

		byte[] SerializeData()
		{
			var chars = CopyCharacterTypes();
			// Eight header bytes, then five bytes per entry; three characters give 8 + 15 = 23
			// bytes.
			var bytes = new byte[8 + (chars.Count * 5)];
			// DictionaryFileFormat
			bytes[0] = 0;
			bytes[1] = 0;
			bytes[2] = 0;
			// The version is stored big-endian, matching how DeserializeData(Stream) reassembles
			// bytes 0 to 3.
			bytes[3] = 3;
			// Count
			int index = 4;
			// Unlike the version, the count and the code points are stored little-endian.
			bytes[index + 0] = (byte)(chars.Count >> 0);
			bytes[index + 1] = (byte)(chars.Count >> 8);
			bytes[index + 2] = (byte)(chars.Count >> 16);
			bytes[index + 3] = (byte)(chars.Count >> 24);
			index += 4;
			// Characters
			foreach (var pair in chars)
			{
				var cp = pair.Key;
				bytes[index + 0] = (byte)cp;
				bytes[index + 1] = (byte)(cp >> 8);
				bytes[index + 2] = (byte)(cp >> 16);
				bytes[index + 3] = (byte)(cp >> 24);
				index += 4;
				bytes[index] = (byte)pair.Value;
				index += 1;
			}
			if (index != bytes.Length) throw new InvalidOperationException("Wrong buffer position.");
			return bytes;
		}

		void DeserializeData(Stream stream, Dictionary<int, CharacterType> characters)
		{
			var bytes = StreamHelper3.ReadAllBytes(stream);
			// The first four bytes are read big-endian as the format version, which selects the
			// matching reader.
			var version = (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
			switch (version)
			{
				case 3:
					DeserializeData(bytes, characters);
					break;
				case 2:
					DeserializeData2(bytes, characters);
					break;
				case 1:
					DeserializeData1(bytes, characters);
					break;
				default:
					ThrowUnsupported(version);
					break;
			}
		}

		void SetCharacter(int codePoint, CharacterType type)
		{
			// Setting a code point to the type it already has is a no-op.
			if (characters.ContainsKey(codePoint)
				&& characters[codePoint] == type)
				return;
			// Separator is never stored: setting it removes the entry, which GetCharacterType then
			// reports as Separator.
			if (type == CharacterType.Separator)
				characters.Remove(codePoint);
			else
				characters[codePoint] = type;
		}

		static void ThrowUnsupported(int format)
		{
			throw new NotSupportedException("Unsupported alphabet format version: " + format);
		}

		void DeserializeData(byte[] bytes, Dictionary<int, CharacterType> characters)
		{
			int index = 4;
			// Version 3: a little-endian count, then count records of a 4-byte code point and a
			// 1-byte type; Separator records are skipped.
			var count = bytes[index + 0] | (bytes[index + 1] << 8) | (bytes[index + 2] << 16) | (bytes[index + 3] << 24);
			index += 4;
			for (var i = 0; i < count; i++)
			{
				var codePoint = bytes[index + 0] | (bytes[index + 1] << 8) | (bytes[index + 2] << 16) | (bytes[index + 3] << 24);
				index += 4;
				var type = (CharacterType)bytes[index];
				index++;
				if (type != CharacterType.Separator)
					characters[codePoint] = type;
			}
			// Any byte left over or missing after the declared records means the file does not
			// match its count.
			if (index != bytes.Length) throw new InvalidDataException("The alphabet dictionary file is corrupted.");
		}

		void DeserializeData2(byte[] bytes, Dictionary<int, CharacterType> characters)
		{
			// Version 2 is a fixed table with one type byte per code point 0 to 0xFFFF starting at
			// offset 4, so only BMP characters can be stored.
			for (var codePoint = 0; codePoint <= 0xFFFF; codePoint++)
			{
				var offset = codePoint + 4;
				var type = (CharacterType)bytes[offset];
				if (type != CharacterType.Separator)
					characters[codePoint] = type;
			}
		}

		void DeserializeData1(byte[] bytes, Dictionary<int, CharacterType> characters)
		{
			for (var codePoint = 0; codePoint <= 0xFFFF; codePoint++)
			{
				int offset = codePoint + 4;
				// Version 1 uses the same table but stores each type plus one, so one is
				// subtracted before the cast.
				var type = (CharacterType)(bytes[offset] - 1);
				if (type != CharacterType.Separator)
					characters[codePoint] = type;
			}
		}

		#endregion
	}
}
