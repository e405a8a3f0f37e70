/*
 * Reads and writes one section of a property set: a size and count header, a table of id and
 * offset pairs, then typed values at those offsets. The reading constructor first locates the code
 * page (id 1) and the name dictionary (id 0), then decodes every other id into a named entry.
 * Serialize reserves room for the header and table, writes the values, then seeks back to fill
 * both in. Values are tagged with VarEnum type codes, and strings are written as UTF-16 padded to
 * four-byte boundaries.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

internal sealed class PropertySet
{
	private Guid classId;

	private PropertyList entries = new PropertyList();

	internal static Guid PrimaryFormatId = new Guid(StringPool.Lookup(-188223615));

	internal static Guid SecondaryFormatId = new Guid(StringPool.Lookup(-188223894));

	internal static Guid TertiaryFormatId = new Guid(StringPool.Lookup(-188223905));

	internal PropertySet(Guid classId)
	{
		this.classId = classId;
	}

	internal PropertySet(Guid classId, BinaryReader reader)
	{
		this.classId = classId;
		// Offsets in the table are relative to this start position.
		long position = reader.BaseStream.Position;
		// Skips the section size.
		reader.ReadInt32();
		// The entry count is clamped to what the stream can hold at 8 bytes per entry, e.g. a
		// claimed 100 entries with 400 bytes left gives 800 clamped to 400, then 50 entries.
		int num = ClampToRemaining(reader.BaseStream, (long)reader.ReadInt32() * 8) / 8;
		DirectoryList directoryList = new DirectoryList();
		for (int i = 0; i < num; i++)
		{
			directoryList.Add(new CellIndex(reader));
		}
		// 1252 is kept when the section has no code page entry.
		int codePage = 1252;
		int codePageOffset = directoryList.FindOffset(1);
		if (codePageOffset != -1)
		{
			reader.BaseStream.Position = position + codePageOffset;
			// The value is read as a short, so the cast through ushort recovers large code pages,
			// e.g. a stored -535 becomes 65001.
			codePage = (ushort)(short)ReadTypedValue(reader, 0);
		}
		Hashtable names = new Hashtable();
		int namesOffset = directoryList.FindOffset(0);
		if (namesOffset != -1)
		{
			reader.BaseStream.Position = position + namesOffset;
			ReadNames(reader, names, codePage);
		}
		// Each table entry carries the id in Row and the offset in Column. Ids 0 and 1 were
		// handled above, and values of unknown type come back null and are dropped.
		for (int j = 0; j < directoryList.Count; j++)
		{
			int id = directoryList[j].Row;
			if (id != 0 && id != 1)
			{
				reader.BaseStream.Position = position + directoryList[j].Column;
				object value = ReadTypedValue(reader, codePage);
				if (value != null)
				{
					// An id with no dictionary entry gets a null name.
					string name = (string)names[id];
					entries.Add(new NamedProperty(id, name, value));
				}
			}
		}
	}

	internal byte[] Serialize()
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream, Encoding.Unicode);
		// The header takes 8 bytes and each table entry 8 bytes, with one extra entry for the
		// dictionary when names exist and one for the code page, e.g. 3 named entries give 8 + 24
		// + 8 + 8 = 48.
		int num = 8 + 8 * entries.Count;
		if (entries.HasNames())
		{
			num += 8;
		}
		num += 8;
		memoryStream.Position = num;
		DirectoryList directoryList = new DirectoryList();
		if (entries.HasNames())
		{
			directoryList.Add(new CellIndex(0, (int)memoryStream.Position));
			WriteNames(binaryWriter, entries);
		}
		directoryList.Add(new CellIndex(1, (int)memoryStream.Position));
		// The code page is always written as 1200, UTF-16, to match the Unicode strings written
		// for names and values.
		WriteValue(binaryWriter, (short)1200);
		for (int i = 0; i < entries.Count; i++)
		{
			NamedProperty property = entries[i];
			directoryList.Add(new CellIndex(property.Id, (int)memoryStream.Position));
			WriteValue(binaryWriter, property.Value);
		}
		// Seeks back to write the total length, the count and the table into the space reserved
		// above.
		memoryStream.Position = 0L;
		binaryWriter.Write((int)memoryStream.Length);
		binaryWriter.Write(directoryList.Count);
		for (int j = 0; j < directoryList.Count; j++)
		{
			directoryList[j].Write(binaryWriter);
		}
		return memoryStream.ToArray();
	}

	internal PropertyList GetEntries()
	{
		return entries;
	}

	internal Guid GetClassId()
	{
		return classId;
	}

	private static void ReadNames(BinaryReader reader, Hashtable names, int codePage)
	{
		int num = reader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			int key = reader.ReadInt32();
			string value;
			// UTF-16 names are padded to 4 bytes, while ANSI names are not.
			if (codePage == 1200)
			{
				value = ReadUnicodeString(reader);
				ValueHelpers.AlignStream(reader.BaseStream, 4);
			}
			else
			{
				value = ReadAnsiString(reader, codePage);
			}
			// A repeated id keeps the last name read.
			if (names[key] == null)
			{
				names.Add(key, value);
			}
			else
			{
				names[key] = value;
			}
		}
	}

	private static void WriteNames(BinaryWriter writer, PropertyList properties)
	{
		writer.Write(properties.GetNameCount());
		for (int i = 0; i < properties.Count; i++)
		{
			NamedProperty property = properties[i];
			if (property.HasName())
			{
				writer.Write(property.Id);
				WriteUnicodeString(writer, property.Name);
				ValueHelpers.AlignStream(writer.BaseStream, 4);
			}
		}
	}

	internal static void SkipStream(Stream stream)
	{
	}

	private static object ReadValue(int type, BinaryReader reader, int codePage)
	{
		// Bit 0x1000 marks a vector, and ReadVector takes the element type from the low byte.
		if ((type & 0x1000) != 0)
		{
			return ReadVector(reader, codePage, type);
		}
		switch ((VarEnum)type)
		{
		case VarEnum.VT_I2:
			return reader.ReadInt16();
		case VarEnum.VT_I4:
			return reader.ReadInt32();
		case VarEnum.VT_UI4:
			return reader.ReadUInt32();
		case VarEnum.VT_R8:
			return reader.ReadDouble();
		case VarEnum.VT_BOOL:
			// Any nonzero short counts as true.
			return reader.ReadInt16() != 0;
		case VarEnum.VT_VARIANT:
			// A variant carries its own type code ahead of the value.
			return ReadValue(reader.ReadInt32(), reader, codePage);
		case VarEnum.VT_LPSTR:
			return ReadAnsiString(reader, codePage);
		case VarEnum.VT_LPWSTR:
			return ReadUnicodeString(reader);
		case VarEnum.VT_FILETIME:
		{
			object result;
			try
			{
				long fileTime = reader.ReadInt64();
				// A zero FILETIME maps to DateTime.MinValue, and a failed conversion falls back to
				// the current time.
				if (fileTime != 0L)
				{
					result = ValueHelpers.FromFileTime(fileTime, StringPool.Lookup(-188224000));
				}
				else
				{
					result = DateTime.MinValue;
				}
			}
			catch (Exception)
			{
				result = DateTime.Now;
			}
			return result;
		}
		case VarEnum.VT_BLOB:
		{
			// The blob length is clamped to the bytes left in the stream.
			int count = ClampToRemaining(reader.BaseStream, reader.ReadInt32());
			return reader.ReadBytes(count);
		}
		default:
			return null;
		}
	}

	private static object ReadVector(BinaryReader reader, int codePage, int type)
	{
		int num = reader.ReadInt32();
		// A vector claiming fewer than 0 or more than 1024 elements yields null, so its entry is
		// dropped.
		if (num < 0 || num > 1024)
		{
			return null;
		}
		object[] array = new object[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = ReadValue((byte)type, reader, codePage);
			// 31 is VT_LPWSTR, whose elements are each padded to 4 bytes.
			// In a vector of VT_VARIANT (12), string elements are padded to 4 bytes as well.
			if ((byte)type == 31 || ((byte)type == 12 && array[i] is string))
			{
				ValueHelpers.AlignStream(reader.BaseStream, 4);
			}
		}
		return array;
	}

	private static object ReadTypedValue(BinaryReader reader, int codePage)
	{
		int type = reader.ReadInt32();
		return ReadValue(type, reader, codePage);
	}

	private static void WriteValue(BinaryWriter writer, object value)
	{
		// A string array becomes a vector of VT_LPWSTR (0x1000 | 31 = 4127), with each element
		// padded.
		if (value is string[])
		{
			writer.Write(4127);
			string[] array = (string[])value;
			writer.Write(array.Length);
			for (int i = 0; i < array.Length; i++)
			{
				WriteUnicodeString(writer, array[i]);
				ValueHelpers.AlignStream(writer.BaseStream, 4);
			}
		}
		else if (value is byte[])
		{
			// A byte array is written as a single VT_BLOB value.
			WriteScalar(writer, value, inVector: false);
		}
		else if (value is object[])
		{
			// 4108 is 0x1000 | 12, a vector of VT_VARIANT, where each element carries its own type
			// code.
			writer.Write(4108);
			object[] array2 = (object[])value;
			writer.Write(array2.Length);
			for (int j = 0; j < array2.Length; j++)
			{
				// Padding follows only string elements, which matches the way ReadVector aligns
				// them.
				WriteScalar(writer, array2[j], inVector: true);
				if (array2[j] is string)
				{
					ValueHelpers.AlignStream(writer.BaseStream, 4);
				}
			}
		}
		else
		{
			WriteScalar(writer, value, inVector: false);
		}
	}

	private static void WriteScalar(BinaryWriter writer, object value, bool inVector)
	{
		if (value is string)
		{
			writer.Write(31);
			WriteUnicodeString(writer, Convert.ToString(value));
		}
		else if (value is short)
		{
			writer.Write(2);
			writer.Write(Convert.ToInt16(value));
		}
		else if (value is int)
		{
			writer.Write(3);
			writer.Write(Convert.ToInt32(value));
		}
		else if (value is uint)
		{
			writer.Write(19);
			writer.Write(Convert.ToUInt32(value));
		}
		else if (value is double)
		{
			writer.Write(5);
			writer.Write(Convert.ToDouble(value));
		}
		else if (value is bool)
		{
			writer.Write(11);
			bool flag = (bool)value;
			// True is stored as -1 and false as 0.
			writer.Write((short)(flag ? (-1) : 0));
		}
		else if (value is DateTime)
		{
			writer.Write(64);
			DateTime dateTime = (DateTime)value;
			// Dates before the FILETIME epoch are written as zero, which reads back as
			// DateTime.MinValue.
			if (dateTime.Ticks >= 504911232000000000L)
			{
				writer.Write(ValueHelpers.ToFileTime(dateTime, StringPool.Lookup(-188224000)));
			}
			else
			{
				writer.Write(0L);
			}
		}
		else
		{
			// Any other type throws NotSupportedException.
			if (!(value is byte[]))
			{
				throw new NotSupportedException(StringPool.Lookup(-188223983));
			}
			writer.Write(65);
			byte[] array = (byte[])value;
			writer.Write(array.Length);
			writer.Write(array);
		}
		// A scalar pads itself to 4 bytes on its own, while inside a vector the caller decides.
		if (!inVector)
		{
			ValueHelpers.AlignStream(writer.BaseStream, 4);
		}
	}

	private static string ReadAnsiString(BinaryReader reader, int codePage)
	{
		// The length counts bytes, and a pooled string is stripped from the decoded text.
		int num = reader.ReadInt32();
		Stream baseStream = reader.BaseStream;
		num = ClampToRemaining(baseStream, num);
		byte[] bytes = reader.ReadBytes(num);
		return Encoding.GetEncoding(codePage).GetString(bytes, 0, num).Replace(StringPool.Lookup(-187751097), string.Empty);
	}

	private static string ReadUnicodeString(BinaryReader reader)
	{
		// The length counts UTF-16 characters including the terminator, so it is doubled to bytes
		// and the last two bytes are dropped, e.g. a count of 4 reads 8 bytes and returns 3
		// characters.
		int num = ClampToRemaining(reader.BaseStream, (long)reader.ReadInt32() * 2);
		byte[] bytes = reader.ReadBytes(num);
		int length = bytes.Length - 2;
		if (length <= 0)
		{
			return string.Empty;
		}
		return Encoding.Unicode.GetString(bytes, 0, length);
	}

	private static int ClampToRemaining(Stream stream, long count)
	{
		long remaining = stream.Length - stream.Position;
		// A negative count or an exhausted stream gives 0.
		if (count < 0 || remaining <= 0)
		{
			return 0;
		}
		return (int)Math.Min(count, remaining);
	}

	private static void WriteUnicodeString(BinaryWriter writer, string value)
	{
		// The written length counts the characters plus the terminating null written after the
		// text.
		writer.Write(value.Length + 1);
		writer.Write(Encoding.Unicode.GetBytes(value));
		writer.Write((short)0);
	}
}
