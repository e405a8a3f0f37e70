/*
 * Keeps a two-way map between integer key codes and characters for one language and an
 * eight-character id, and reads or writes it in a compact binary layout. The layout is one
 * language byte, eight id bytes and one entry-count byte, then six bytes per entry: a
 * little-endian 32-bit code followed by a little-endian 16-bit char. The reverse map keeps only
 * the first code seen for each character.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search.Dictionaries;

internal sealed class LanguageDictionary
{
	private readonly Language language;

	private readonly string id;

	/// <summary>
	/// This is the primary table, and its count is the one Write stores and AddMapping caps.
	/// </summary>
	private readonly Dictionary<int, char> charsByCode = new Dictionary<int, char>();

	private readonly Dictionary<char, int> codesByChar = new Dictionary<char, int>();

	public LanguageDictionary(Language language, string id)
	{
		if (id == null)
		{
			throw new ArgumentNullException("id");
		}

		// The length must be exactly eight because Write emits one byte per id character into a
		// fixed eight-byte field.
		if (id.Length != 8)
		{
			throw new ArgumentException(string.Format("Id length must be equal to {0}.", 8), "id");
		}

		this.language = language;
		this.id = id;
	}

	public LanguageDictionary(Stream stream)
	{
		language = (Language)stream.ReadByte();
		byte[] array = new byte[8];
		stream.Read(array, 0, 8);
		char[] array2 = new char[8];
		for (int i = 0; i < array.Length; i++)
		{
			// Each byte widens to one char, matching Write, which keeps only the low byte of each
			// id character.
			array2[i] = (char)array[i];
		}

		id = new string(array2);
		int num = stream.ReadByte();
		// The count is a single byte, so there are at most 255 entries; for example, 3 entries
		// means 18 bytes follow.
		byte[] array3 = new byte[num * 6];
		int read = 0;
		// This loops because Read may return fewer bytes than asked, and a non-positive return
		// before the buffer fills means the stream ended early.
		while (read < array3.Length)
		{
			int count = stream.Read(array3, read, array3.Length - read);
			if (count <= 0)
			{
				throw new EndOfStreamException();
			}

			read += count;
		}
		for (int j = 0; j < num; j++)
		{
			int num2 = j * 6;
			// For example, the bytes 0x41, 0x00, 0x00, 0x00 give code 65.
			int num3 = array3[num2] | (array3[num2 + 1] << 8) | (array3[num2 + 2] << 16) | (array3[num2 + 3] << 24);
			char c = (char)(array3[num2 + 4] | (array3[num2 + 5] << 8));
			// Add throws on a repeated code, while a repeated character keeps its first code in
			// codesByChar.
			charsByCode.Add(num3, c);
			if (!codesByChar.ContainsKey(c))
			{
				codesByChar.Add(c, num3);
			}
		}
	}

	public Language GetLanguage()
	{
		return language;
	}

	public string GetId()
	{
		return id;
	}

	public ICollection<int> GetCodes()
	{
		return charsByCode.Keys;
	}

	public ICollection<char> GetChars()
	{
		return codesByChar.Keys;
	}

	internal void AddMapping(int code, char character)
	{
		// A character that is already mapped is ignored, keeping its earlier code.
		if (codesByChar.ContainsKey(character))
		{
			return;
		}

		// The count is capped at 255 so it fits the single count byte that Write emits.
		if (charsByCode.Count == 255)
		{
			throw new InvalidOperationException("Key code count exceeds byte.MaxValue.");
		}

		// A new character paired with an existing code makes this Add throw.
		charsByCode.Add(code, character);
		codesByChar.Add(character, code);
	}

	public bool ContainsCode(int code)
	{
		return charsByCode.ContainsKey(code);
	}

	public bool ContainsChar(char character)
	{
		return codesByChar.ContainsKey(character);
	}

	public int GetCode(char character)
	{
		if (codesByChar.ContainsKey(character))
		{
			return codesByChar[character];
		}

		// -1 signals a missing character.
		return -1;
	}

	public char GetChar(int code)
	{
		if (charsByCode.ContainsKey(code))
		{
			return charsByCode[code];
		}

		// '\0' signals a missing code.
		return '\0';
	}

	public void Write(Stream stream)
	{
		stream.WriteByte((byte)language);
		byte[] array = new byte[8];
		for (int i = 0; i < 8; i++)
		{
			array[i] = (byte)id[i];
		}

		stream.Write(array, 0, 8);
		stream.WriteByte((byte)charsByCode.Count);
		byte[] array2 = new byte[charsByCode.Count * 6];
		int num = 0;
		foreach (KeyValuePair<int, char> item in charsByCode)
		{
			int key = item.Key;
			char value = item.Value;
			int num2 = num++ * 6;
			// The code is written low byte first; for example, 65 becomes 0x41, 0x00, 0x00, 0x00.
			array2[num2] = (byte)key;
			array2[num2 + 1] = (byte)(key >> 8);
			array2[num2 + 2] = (byte)(key >> 16);
			array2[num2 + 3] = (byte)(key >> 24);
			array2[num2 + 4] = (byte)value;
			array2[num2 + 5] = (byte)(value >> 8);
		}

		stream.Write(array2, 0, array2.Length);
	}

	public bool IsEqualTo(LanguageDictionary other)
	{
		// Both maps are compared, because equal forward maps alone do not fix which code each
		// repeated character kept.
		if (other == null || language != other.language || id != other.id || !DictionariesEqual(charsByCode, other.charsByCode))
		{
			return false;
		}

		return DictionariesEqual(codesByChar, other.codesByChar);
	}

	public static bool DictionariesEqual<TKey, TValue>(Dictionary<TKey, TValue> first, Dictionary<TKey, TValue> second)
	{
		if (first == null && second == null)
		{
			return true;
		}

		if (first == null || second == null)
		{
			return false;
		}

		if (first.Count != second.Count)
		{
			return false;
		}

		// Equal counts, plus every key of first found in second with an equal value, prove the two
		// key sets are the same.
		foreach (TKey key in first.Keys)
		{
			TValue secondValue;
			if (!second.TryGetValue(key, out secondValue) || !EqualityComparer<TValue>.Default.Equals(first[key], secondValue))
			{
				return false;
			}
		}

		return true;
	}

	public override string ToString()
	{
		return "Count=" + charsByCode.Count;
	}
}
