/*
 * Reads and holds two names stored as a record payload. Each name is given as an Int32 count, a
 * zero-terminated ANSI string and, when the count allows, a Unicode string that replaces the ANSI
 * text. RecordGuid returns RecordBase.cfgd, and the two getters return the stored values.
 */
using System;
using System.IO;
using System.Text;

internal sealed class NamePairRecord : RecordBase
{
	private string m_path;

	private string m_fileName;

	internal NamePairRecord()
	{
	}

	internal NamePairRecord(string path, string fileName)
	{
		m_path = path;
		m_fileName = fileName;
	}

	internal override void ReadPayload(BinaryReader stream)
	{
		int num = stream.ReadInt32();
		m_path = ReadTerminatedAnsiString(stream);
		// Whatever the count leaves after the ANSI characters and their terminator is read as
		// Unicode. A count of 12 with ANSI text "abc" leaves 8, which is read as 4 characters. A
		// zero or negative remainder keeps the ANSI text.
		int num2 = num - (m_path.Length + 1);
		if (num2 > 0)
		{
			m_path = BinaryStringReader.ReadUnicodeString(stream, num2 / 2);
		}
		int num3 = stream.ReadInt32();
		m_fileName = ReadTerminatedAnsiString(stream);
		int num4 = num3 - (m_fileName.Length + 1);
		if (num4 > 0)
		{
			m_fileName = BinaryStringReader.ReadUnicodeString(stream, num4 / 2);
		}
	}

	internal override Guid RecordGuid()
	{
		return RecordBase.cfgd;
	}

	private static string ReadTerminatedAnsiString(BinaryReader reader)
	{
		// Scans forward to the zero byte, then rewinds and reads the whole span again so it can be
		// decoded in one call. The stream must be seekable, and a missing terminator ends in
		// EndOfStreamException.
		int position = (int)reader.BaseStream.Position;
		while (reader.ReadByte() != 0)
		{
		}
		int num = (int)reader.BaseStream.Position;
		reader.BaseStream.Position = position;
		byte[] bytes = reader.ReadBytes(num - position);
		// The last byte, which is the terminator, is dropped before decoding with
		// Encoding.Default.
		return Encoding.Default.GetString(bytes, 0, bytes.Length - 1);
	}

	internal string GetFirstName()
	{
		return m_path;
	}

	internal string GetSecondName()
	{
		return m_fileName;
	}
}
