/*
 * Decides whether data is a CDR drawing and reads its version. ReadVersionFromStream reads a
 * header. When the header starts with the ZIP signature, it reopens the stream as an archive and
 * reads the first bytes of a named entry instead. Both paths end in ReadVersionFromBytes, which
 * checks two signature words and passes byte 11 to ParseVersionDigits. The IsCdr overrides run the
 * same checks and discard the version.
 */
using System;
using System.IO;
using SelneNo;

internal sealed class CdrFormatDetector : FormatDetectorBase
{
	public override FileFormat SupportedFormat => FileFormat.Cdr;

	public static bool ReadVersionFromStream(Stream stream, out int version)
	{
		version = 0;
		bool result = false;
		long position = stream.Position;
		bool hasHeader = FormatDetectorBase.TryReadHeader(stream, out byte[] header);
		if (hasHeader)
		{
			int signature = BitConverter.ToInt32(header, 0);
			bool isZip = signature == 67324752;
			if (isZip)
			{
				try
				{
					stream.Seek(position, SeekOrigin.Begin);
					using ZipArchiveReader archive = new ZipArchiveReader(stream);
					ZipEntry entry = FindCdrEntry(archive);
					bool hasEntry = entry != null;
					if (hasEntry)
					{
						using EntryStream entryStream = entry.OpenRead();
						entryStream.Read(header, 0, header.Length);
						result = ReadVersionFromBytes(header, out version);
					}
					return result;
				}
				catch
				{
					// Any exception while opening or reading the archive ends detection without
					// throwing.
					return result;
				}
			}
			result = ReadVersionFromBytes(header, out version);
		}
		return result;
	}

	public static bool ReadVersionFromBytes(byte[] data, out int version)
	{
		version = 0;
		bool tooShort = data.Length < 12;
		bool result;
		if (tooShort)
		{
			result = false;
		}
		else
		{
			int value = BitConverter.ToInt32(data, 0);
			bool notRiff = value != 1179011410;
			if (notRiff)
			{
				result = false;
			}
			else
			{
				BitConverter.ToInt32(data, 4);
				// Only the low three bytes of the third word must match one of three values; its
				// top byte, data[11], holds the version character.
				value = (BitConverter.ToInt32(data, 8) & 16777215);
				bool notCdr = value != 5391427 && value != 7488579 && value != 7496803;
				if (notCdr)
				{
					result = false;
				}
				else
				{
					result = ParseVersionDigits(data[11], out version);
				}
			}
		}
		return result;
	}

	public static bool ParseVersionDigits(byte digit, out int version)
	{
		int value = CharToDigit(digit);
		version = value;
		return value > 0;
	}

	public static int CharToDigit(byte digit)
	{
		// Maps an ASCII version character to hundreds: '5' gives 500, 'B' gives 1100 and a space
		// gives 300. Other characters below '1' or between '9' and 'A' give 0, which
		// ParseVersionDigits reports as failure.
		int result;
		if (digit == 32)
		{
			result = 300;
		}
		else if (digit < 49)
		{
			result = 0;
		}
		else if (digit < 58)
		{
			result = 100 * (digit - 48);
		}
		else if (digit < 65)
		{
			result = 0;
		}
		else
		{
			result = 100 * (digit - 55);
		}

		return result;
	}

	public static bool TryFindEntryName(ZipArchiveReader archive, out string entryName)
	{
		// Falls back to a second entry name; entryName is null when the archive has neither.
		string text = NameLookup.GetString(342421812);
		bool missing = !archive.HasEntry(text);
		if (missing)
		{
			text = NameLookup.GetString(342421805);
		}
		bool found = archive.HasEntry(text);
		entryName = (found ? text : null);
		return found;
	}

	public override bool IsCdrStream(Stream stream)
	{
		return ReadVersionFromStream(stream, out int version);
	}

	public override bool IsCdrBytes(byte[] data)
	{
		return ReadVersionFromBytes(data, out int version);
	}

	private static ZipEntry FindCdrEntry(ZipArchiveReader archive)
	{
		TryFindEntryName(archive, out string entryName);
		bool found = entryName != null;
		ZipEntry result;
		if (found)
		{
			result = archive.GetEntry(entryName);
		}
		else
		{
			result = null;
		}
		return result;
	}
}
