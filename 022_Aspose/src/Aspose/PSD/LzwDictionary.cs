/*
 * Reads a fixed header made of a type code, flags, two shorts and five counts. For type 131072 it
 * also reads a table of 16-bit entries and a list of length-prefixed ASCII strings, which entries
 * 258..32767 index into. Types 65536 and 196608 carry nothing more, and other types throw.
 * WriteContent emits the fields in the same order. RemapStrings rebuilds the table for a new index
 * order and keeps only the strings still referenced.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Aspose.PSD
{
	internal sealed class LzwDictionary : ContentWriterBase
	{
		internal int codeType;

		internal int codeFlags;

		internal short leadingShort;

		internal short trailingShort;

		internal int firstCount;

		internal int secondCount;

		internal int thirdCount;

		internal int fourthCount;

		internal int fifthCount;

		internal int tableLength;

		internal int[] tableEntries;

		internal List<string> stringTable;

		internal LzwDictionary(FontReader reader)
		{
			codeType = reader.apew();
			codeFlags = reader.apew();
			leadingShort = reader.apey();
			trailingShort = reader.apey();
			firstCount = reader.apew();
			secondCount = reader.apew();
			thirdCount = reader.apew();
			fourthCount = reader.apew();
			fifthCount = reader.apew();
			switch (codeType)
			{
			case 131072:
			{
				tableLength = reader.apez();
				tableEntries = new int[tableLength];
				// Entries from 258 through 32767 refer to stringTable[entry - 258], and the
				// largest such entry fixes how many strings follow. Example: entries {3, 258, 260}
				// give maxIndex 260 and 3 strings.
				int maxIndex = 0;
				for (int i = 0; i < tableEntries.Length; i++)
				{
					ushort entry = reader.apez();
					tableEntries[i] = entry;
					if (entry <= 32767)
					{
						maxIndex = Math.Max((int)entry, maxIndex);
					}
				}
				int stringCount = maxIndex - 258 + 1;
				// If every entry is below 258 the count comes out negative, for example 5 - 258 +
				// 1 = -252. It is clamped to 0, so no strings are read.
				stringCount = ((stringCount >= 0) ? stringCount : 0);
				stringTable = new List<string>(stringCount);
				for (int j = 0; j < stringCount; j++)
				{
					stringTable.Add(ReadPascalString(reader));
				}
				break;
			}
			default:
				throw new InvalidOperationException("Wrong 4 byte length");
			case 65536:
			case 196608:
				break;
			}
		}

		/// <summary>
		/// Must follow the constructor's read order field for field, or every later value shifts on
		/// a round trip.
		/// </summary>
		internal override void WriteContent(BigEndianWriter2 writer)
		{
			writer.Write(codeType);
			writer.Write(codeFlags);
			writer.WriteInt16(leadingShort);
			writer.WriteInt16(trailingShort);
			writer.Write(firstCount);
			writer.Write(secondCount);
			writer.Write(thirdCount);
			writer.Write(fourthCount);
			writer.Write(fifthCount);
			switch (codeType)
			{
			case 131072:
			{
				// Written with WriteInt16 to match the 16-bit reads in the constructor.
				writer.WriteInt16(tableLength);
				int[] array = tableEntries;
				foreach (int entry in array)
				{
					writer.WriteInt16(entry);
				}
				for (int i = 0; i < stringTable.Count; i++)
				{
					WritePascalString(stringTable[i], writer);
				}
				break;
			}
			default:
				throw new InvalidOperationException("Wrong 4 byte length");
			case 65536:
			case 196608:
				break;
			}
		}

		/// <summary>
		/// Expects a map whose keys are old indices and whose values are new indices. The four
		/// counts are zeroed before the type check, so they are cleared even when the call throws.
		/// </summary>
		internal void RemapStrings(SortedIntObjectList glyphMap)
		{
			secondCount = 0;
			thirdCount = 0;
			fourthCount = 0;
			fifthCount = 0;
			switch (codeType)
			{
			case 131072:
				RebuildStringTable(glyphMap);
				break;
			default:
				throw new InvalidOperationException("Wrong 4 byte length");
			case 65536:
			case 196608:
				break;
			}
		}

		/// <summary>
		/// New indices must lie below the map's count, since entries is sized to it. Entries
		/// outside 258..32767 are copied unchanged. String-backed entries have their string
		/// appended in key order and are renumbered from 258, so repeated references each get their
		/// own copy. Example: old entries [7, 260, 258] with 0→0 and 2→1 give [7, 258] and one
		/// string, the old first string.
		/// </summary>
		private void RebuildStringTable(SortedIntObjectList glyphMap)
		{
			int index = 0;
			int[] entries = new int[glyphMap.GetCount()];
			List<string> strings = new List<string>();
			for (index = 0; index < glyphMap.GetCount(); index++)
			{
				int oldIndex = glyphMap.GetKeyAt(index);
				int newIndex = (int)glyphMap.GetValueAt(index);
				int entry = tableEntries[oldIndex];
				if (entry < 258 || entry > 32767)
				{
					entries[newIndex] = (ushort)entry;
					continue;
				}
				string value = stringTable[entry - 258];
				int position = strings.Count;
				strings.Add(value);
				entries[newIndex] = (ushort)(position + 258);
			}
			tableLength = (ushort)glyphMap.GetCount();
			tableEntries = entries;
			stringTable = strings;
		}

		private static string ReadPascalString(FontReader reader)
		{
			// A length is read first, then that many bytes, which are decoded as ASCII.
			int length = reader.apfd();
			byte[] bytes = reader.apff(length);
			return Encoding.ASCII.GetString(bytes);
		}

		private static void WritePascalString(string value, BigEndianWriter2 writer)
		{
			// The length is written as one byte, so longer strings are rejected. The check counts
			// characters, and ASCII encoding turns each non-ASCII character into one '?' byte.
			if (value.Length > 255)
			{
				throw new InvalidOperationException("Local Adjustment Path Name cannot be greater than 255 symbols!");
			}
			byte[] bytes = Encoding.ASCII.GetBytes(value);
			writer.Write((byte)bytes.Length);
			writer.Write(bytes, 0, bytes.Length);
		}
	}
}
