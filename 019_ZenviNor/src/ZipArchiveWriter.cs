/*
 * Builds a ZIP archive from an entry list held by the ArchiveWriter3 base, and can also extract
 * existing entries into memory. The constructor hands the stream to the base and loads its
 * entries, and AddNewEntry appends entries carrying the archive-wide settings. Save wraps the
 * target in a CountingStream2 and calls WriteArchive. That writes a leading ASCII string from the
 * resources, every entry's local header, then the central directory. The byte counts taken around
 * the central directory decide whether Zip64 end records must precede the standard end record.
 */
using System;
using System.Collections.Generic;
using System.IO;

sealed class ZipArchiveWriter : ArchiveWriter3
{
	private Stream outputStream;
	/// <summary>
	/// Set while writing the central directory; true when any Zip64 condition holds.
	/// </summary>
	private bool isZip64;

	public ZipArchiveWriter(Stream outStream)
	{
		SetInputStream(outStream);
		ArchiveWriter3.LoadEntries(this);
	}
	/// <summary>
	/// Extracts each entry into its own MemoryStream rewound to 0, keyed by name; for duplicate
	/// names only the first entry is kept.
	/// </summary>
	public Dictionary<string, Stream> GetEntries()
	{
		Dictionary<string, Stream> streams = new Dictionary<string, Stream>();
		foreach (DataValue entry in GetEntryList())
		{
			if (streams.ContainsKey(entry.GetName()))
			{
				continue;
			}
			MemoryStream res = new MemoryStream();
			entry.ExtractTo(res);
			res.Position = 0;
			streams.Add(entry.GetName(), res);
		}
		return streams;
	}
	/// <summary>
	/// Adds the named entry's content unless the key is already present. Creates the dictionary
	/// when null, and adds nothing when no entry has that name.
	/// </summary>
	public void AddEntryIfMissing(ref Dictionary<string, Stream> streams, string entryName)
	{
		if (streams == null)
		{
			streams = new Dictionary<string, Stream>();
		}

		if (streams.ContainsKey(entryName)) { return; }

		foreach (DataValue entry in GetEntryList())
		{
			if (entry.GetName() != entryName)
			{
				continue;
			}
			MemoryStream res = new MemoryStream();
			entry.ExtractTo(res);
			res.Position = 0;
			streams.Add(entry.GetName(), res);
			// Only the first entry with a matching name is extracted.
			break;
		}
	}
	internal void Save(Stream outStream)
	{
		if (!outStream.CanWrite)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923398144));
		}

		// The password is set to null before writing, and the output is wrapped so that byte
		// offsets can be counted while writing.
		SetPassword(null);
		outputStream = new CountingStream2(outStream);
		WriteArchive();
	}

	/// <summary>
	/// Needs the outputStream that Save sets. The checks here all run before any byte is written,
	/// so a rejection at this stage leaves the output untouched.
	/// </summary>
	internal void WriteArchive()
	{
		if (outputStream == null)
		{
			throw new ZipException(ResourceStrings2.GetString(-923397634));
		}

		if (GetPassword() != null && GetPassword().EndsWith(ResourceStrings2.GetString(-923397717)))
		{
			throw new ZipException(ResourceStrings2.GetString(-923397712));
		}

		// In Zip32 mode, 65535 or more entries are rejected, because 0xffff in the 16-bit count
		// field marks a Zip64 archive.
		if (GetEntryList().Count >= 65535 && GetZipFormat() == ZipFormat.Zip32)
		{
			throw new ZipFormatException(ResourceStrings2.GetString(-923397777));
		}

		byte[] delim = System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923397404));
		CountingStream2 countingStream = outputStream as CountingStream2;
		if (countingStream == null)
		{
			throw new ZipFormatException(ResourceStrings2.GetString(-923397391));
		}
		countingStream.Write(delim, 0, delim.Length);

		// write local headers
		foreach (DataValue item in GetEntryList())
		{
			ZipEntry zipItem = item as ZipEntry;
			if (zipItem == null)
			{
				continue;
			}

			// Local headers are written in entry-list order before the central directory; items
			// that are not ZipEntry are skipped.
			zipItem.WriteLocal(outputStream);
			zipItem.SetArchive(this);
		}
		WriteCentralDirectory(outputStream);
	}
	/// <summary>
	/// Builds an entry named from pathname and filename and copies the archive-wide time,
	/// compression, encryption, flags, encoding, attributes, buffer size and options onto it. A
	/// name clash throws ArgumentException before the list changes.
	/// </summary>
	internal ZipEntry AddNewEntry(string pathname, string filename, Stream compressedContent)
	{
		string name = ZipEntry.CombineNames(pathname, filename);
		ZipEntry entry = ZipEntry.CreateFromStream(pathname, name, compressedContent);
		entry.SetLastModified(GetLastModified());
		entry.SetCompressionMethod(GetCompressionMethod());
		entry.SetCompressionLevel(GetCompressionLevel());
		entry.SetEncryption(GetEncryption());
		entry.SetFlags(GetFlags());
		entry.SetEncoding(GetEncoding());
		entry.SetArchive(this);
		entry.SetAttributes(GetAttributes());
		entry.SetBufferSize(GetBufferSize());
		entry.SetOptions(GetOptions());
		CheckDuplicateName(entry);
		GetEntryList().Add(entry);

		return entry;
	}

	internal override DataValue CreateEntry(uint bufferSize = 0)
	{
		return new ZipEntry(bufferSize);
	}

	/// <summary>
	/// Compares file names by exact string equality against every ZipEntry in the list, so names
	/// that differ only in case are both allowed.
	/// </summary>
	private void CheckDuplicateName(ZipEntry newEntry)
	{
		foreach (DataValue entry in GetEntryList())
		{
			ZipEntry zipItem = entry as ZipEntry;
			if (zipItem != null && newEntry.GetFileName() == zipItem.GetFileName())
			{
				throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923397416), newEntry.GetFileName()));
			}
		}
	}

	private void WriteCentralDirectory(Stream stream)
	{
		CountingStream2 countingStream = stream as CountingStream2;
		// Bytes written so far give the central directory's offset; a plain stream falls back to
		// its Position.
		long startNumber = countingStream == null ? stream.Position : countingStream.GetBytesWritten();

		// write the central directory headers
		foreach (DataValue item in GetEntryList())
		{
			ZipEntry ze = item as ZipEntry;
			if (ze != null)
			{
				if (ze.IsIncluded())
				{
					ze.WriteCentralHeader(stream);
				}
			}
		}
		long endNumber = countingStream == null ? stream.Position : countingStream.GetBytesWritten();
		long sizeEntries = endNumber - startNumber;

		// Any one condition forces Zip64. For example, 70000 included entries overflow the 16-bit
		// count, and a directory starting past 4 GiB overflows the 32-bit offset.
		isZip64 = (GetZipFormat() == ZipFormat.Zip64) ||
				(CountIncludedEntries() >= 0xffff) ||
				(sizeEntries > 0xffffffff) ||
				(startNumber > 0xffffffff);

		if (isZip64)
		{
			// Zip32 mode refuses an archive that needs Zip64, although the central directory has
			// already been written.
			if (GetZipFormat() == ZipFormat.Zip32)
			{
				throw new ZipFormatException(ResourceStrings2.GetString(-923397473));
			}
			// The Zip64 record and locator go before the standard end record, which is always
			// written last.
			WriteZip64EndOfCentralDirectory(stream, startNumber, endNumber);
		}

		WriteEndOfCentralDirectory(stream, startNumber, endNumber);
	}

	/// <summary>
	/// Counts only ZipEntry items marked included, matching the ones whose central headers are
	/// written.
	/// </summary>
	private int CountIncludedEntries()
	{
		int num = 0;
		foreach (DataValue entry in GetEntryList())
		{
			ZipEntry zipItem = entry as ZipEntry;
			if (zipItem == null)
			{
				continue;
			}
			if (zipItem.IsIncluded())
			{
				++num;
			}
		}
		return num;
	}

	private void WriteZip64EndOfCentralDirectory(Stream stream, long startNumber, long endNumber)
	{
		// A 56-byte Zip64 end record is followed by the 20-byte locator. The record's size field,
		// 44, excludes its own 12-byte signature and size prefix, and both version fields are 45,
		// the ZIP version for Zip64.
		byte[] buffer = new byte[76];
		int offset = 0;

		//Zip64 end of central directory record

		//Signature
		Array.Copy(BitConverter.GetBytes(0x06064b50u), 0, buffer, offset, 4);
		offset += 4;
		//Size
		Array.Copy(BitConverter.GetBytes(44L), 0, buffer, offset, 8);
		offset += 8;

		//Version Made By
		buffer[offset++] = 45;
		buffer[offset++] = 0;

		//Version Needed
		buffer[offset++] = 45;
		buffer[offset++] = 0;
		//Number of this disk and of the disk with the central directory
		for (int i = 0; i < 8; i++)
		{
			buffer[offset++] = 0;
		}

		//numer entries this disk
		long elementCount = CountIncludedEntries();
		Array.Copy(BitConverter.GetBytes(elementCount), 0, buffer, offset, 8);
		offset += 8;
		//numer entries all disks
		Array.Copy(BitConverter.GetBytes(elementCount), 0, buffer, offset, 8);
		offset += 8;

		//Size central directory
		Array.Copy(BitConverter.GetBytes(endNumber - startNumber), 0, buffer, offset, 8);
		offset += 8;
		//Central directory offset disk start
		Array.Copy(BitConverter.GetBytes(startNumber), 0, buffer, offset, 8);
		offset += 8;

		//Zip64 end of central directory locator (Length = 20 bytes)

		//Signature
		Array.Copy(BitConverter.GetBytes(0x07064b50u), 0, buffer, offset, 4);
		// The locator points at endNumber, where the Zip64 record begins because it is written
		// straight after the central directory, and reports one disk in total.
		offset += 4;
		//Number of disk with start zip64 end of central directory locator
		buffer[offset++] = 0;
		buffer[offset++] = 0;
		buffer[offset++] = 0;
		buffer[offset++] = 0;
		//Zip64 end central directory offset
		Array.Copy(BitConverter.GetBytes(endNumber), 0, buffer, offset, 8);
		offset += 8;
		//Total number of disks
		buffer[offset++] = 1;
		buffer[offset++] = 0;
		buffer[offset++] = 0;
		buffer[offset++] = 0;

		stream.Write(buffer, 0, offset);
	}

	/// <summary>
	/// Writes the standard end record: signature, zero disk numbers, entry counts, directory size
	/// and offset, then the comment length and bytes, all little-endian.
	/// </summary>
	private void WriteEndOfCentralDirectory(Stream stream, long startNumber, long endNumber)
	{
		byte[] commentBytes = null;
		short commentLength = 0;
		if (!string.IsNullOrEmpty(GetComment()))
		{
			commentBytes = GetEncoding().GetBytes(GetComment());
			commentLength = (short)commentBytes.Length;
		}

		// Write CDF end
		byte[] buffer = new byte[24 + commentLength];
		int index = 0;

		// write end of central directory signature
		Array.Copy(BitConverter.GetBytes(0x06054b50u), 0, buffer, index, 4);
		index += 4;

		//Number of this disk and of the disk with the central directory
		buffer[index++] = 0;
		buffer[index++] = 0;
		buffer[index++] = 0;
		buffer[index++] = 0;

		int i;
		// Counts of 0xffff or more, or forced Zip64, are written as 0xffff markers that send
		// readers to the Zip64 record.
		if (CountIncludedEntries() >= 0xffff || GetZipFormat() == ZipFormat.Zip64)
		{
			for (i = 0; i < 4; i++)
			{
				buffer[index++] = 0xff;
			}
		}
		else
		{
			int count = CountIncludedEntries();
			// The same 16-bit count fills both entry-count fields, so 300 (0x012C) becomes 2C 01
			// 2C 01.
			buffer[index++] = (byte)count;
			buffer[index++] = (byte)((count & 0xff00) >> 8);
			buffer[index++] = (byte)count;
			buffer[index++] = (byte)((count & 0xff00) >> 8);
		}

		long size = endNumber - startNumber;
		// A size or offset too large for 32 bits writes 0xffffffff markers into both fields.
		if (size >= 0xffffffff || startNumber >= 0xffffffff)
		{
			for (i = 0; i < 8; i++)
			{
				buffer[index++] = 0xff;
			}
		}
		else
		{
			// Size then offset, each as four little-endian bytes: a size of 0x1234 becomes 34 12
			// 00 00.
			buffer[index++] = (byte)size;
			buffer[index++] = (byte)((size & 0xff00L) >> 8);
			buffer[index++] = (byte)((size & 0xff0000L) >> 16);
			buffer[index++] = (byte)((size & 0xff000000L) >> 24);
			buffer[index++] = (byte)startNumber;
			buffer[index++] = (byte)((startNumber & 0xff00L) >> 8);
			buffer[index++] = (byte)((startNumber & 0xff0000L) >> 16);
			buffer[index++] = (byte)((startNumber & 0xff000000L) >> 24);
		}

		//Without a comment a zero length is written
		if (GetComment() == null || GetComment().Length == 0)
		{
			buffer[index++] = 0;
			buffer[index++] = 0;
		}
		else
		{
			if (commentLength + index + 2 > buffer.Length)
				commentLength = (short)(buffer.Length - index - 2);

			// The comment length goes out as 16 bits, followed by the comment encoded with the
			// archive's encoding.
			buffer[index++] = (byte)commentLength;
			buffer[index++] = (byte)((commentLength & 0xff00) >> 8);
			if (commentLength != 0 && commentBytes != null)
			{
				for (i = 0; i < commentLength && (index + i < buffer.Length); i++)
				{
					buffer[index + i] = commentBytes[i];
				}

				index += i;
			}
		}

		// Only the filled part of the buffer is written.
		stream.Write(buffer, 0, index);
	}
}
