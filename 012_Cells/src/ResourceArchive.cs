/*
 * Reads and writes an archive container whose parts are encrypted with a BinaryDecryptor. The
 * layout is an 8-byte header giving the directory offset and length, then the encrypted part
 * bodies, then an encrypted directory. ReadArchive decodes the header and directory, then loads
 * each part either as a raw stream or, if it parses, as a nested archive's folder. WriteArchive
 * packs the matching keys plus one fixed key, removes them from the archive and stores the packed
 * result under a single key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class ResourceArchive
{
	internal static void ReadArchive(Stream stream, Archive archive, BinaryDecryptor decryptor)
	{
		byte[] array = new byte[8];
		stream.Read(array, 0, 8);
		// The header is decrypted with key 0: bytes 0–3 give the directory offset and bytes 4–7
		// its length.
		array = decryptor.ajpw(array, 0u);
		int num = BitConverter.ToInt32(array, 0);
		int directoryLength = BitConverter.ToInt32(array, 4);
		// The long arithmetic keeps offset plus length from overflowing. A directory under 4 bytes
		// cannot even hold the entry count.
		if (num < 0 || directoryLength < 4 || (long)num + directoryLength > stream.Length)
		{
			throw new InvalidDataException();
		}
		byte[] array2 = new byte[directoryLength];
		stream.Seek(num, SeekOrigin.Begin);
		stream.Read(array2, 0, array2.Length);
		array2 = decryptor.ajpw(array2, 0u);
		QueryOptions[] array3 = null;
		int num2 = 0;
		int num3 = BitConverter.ToInt32(array2, num2);
		num2 += 4;
		// Each entry needs at least 16 bytes, which caps the count before the array is allocated.
		if (num3 < 0 || num3 > (array2.Length - num2) / 16)
		{
			throw new InvalidDataException();
		}
		array3 = new QueryOptions[num3];
		for (int i = 0; i < num3; i++)
		{
			if (num2 < 0 || num2 + 16 > array2.Length)
			{
				throw new InvalidDataException();
			}
			QueryOptions entry = new QueryOptions();
			// Entry layout: 4-byte position (auot), 4-byte part length (kept in Offset), 2-byte
			// key (Timeout), 1-byte name length in chars, 1-byte flags, 4 skipped bytes, then the
			// UTF-16 name and a 2-byte terminator.
			entry.auot = BitConverter.ToInt32(array2, num2);
			entry.Offset = BitConverter.ToInt32(array2, num2 + 4);
			num2 += 8;
			entry.Timeout = BitConverter.ToInt16(array2, num2);
			num2 += 2;
			int num4 = array2[num2];
			num2++;
			entry.IsCached = (array2[num2] & 1) != 0;
			num2++;
			num2 += 4;
			if (num2 + num4 * 2 > array2.Length)
			{
				throw new InvalidDataException();
			}
			entry.Hint = Encoding.Unicode.GetString(array2, num2, num4 * 2);
			num2 += num4 * 2 + 2;
			array3[i] = entry;
		}
		if (array3 == null)
		{
			return;
		}
		for (int j = 0; j < array3.Length; j++)
		{
			QueryOptions entry2 = array3[j];
			if (entry2.auot < 0 || entry2.Offset < 0 || (long)entry2.auot + entry2.Offset > stream.Length)
			{
				throw new InvalidDataException();
			}
			stream.Seek(entry2.auot, SeekOrigin.Begin);
			array2 = new byte[entry2.Offset];
			stream.Read(array2, 0, array2.Length);
			// Each part is decrypted with its own entry's key, not with 0 like the header and
			// directory.
			array2 = decryptor.ajpw(array2, (uint)entry2.Timeout);
			// Parts flagged as cached were plain streams when written, so they are restored as
			// streams.
			if (entry2.IsCached)
			{
				MemoryStream memoryStream = new MemoryStream(array2.Length);
				memoryStream.Write(array2, 0, array2.Length);
				archive.zvl().SetStream(entry2.Hint, memoryStream);
				continue;
			}
			Archive nested = null;
			// A part that fails to parse as an archive is kept as a raw MemoryStream instead.
			try
			{
				nested = new Archive(new MemoryStream(array2));
			}
			catch
			{
			}
			if (nested != null)
			{
				archive.zvl()[entry2.Hint] = nested.zvl();
			}
			else
			{
				archive.zvl()[entry2.Hint] = new MemoryStream(array2);
			}
		}
	}

	internal static void WriteArchive(Archive archive, BinaryDecryptor decryptor)
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] array = new byte[8];
		// Eight zero bytes reserve the header; it is filled in once the directory's position and
		// size are known.
		memoryStream.Write(array, 0, 8);
		List<QueryOptions> list = new List<QueryOptions>();
		foreach (string key in archive.zvl().Keys)
		{
			// Only the two named keys and 11-character keys with either of two prefixes are
			// packed; all other keys stay in the archive.
			if (key == StringPool.Lookup(-187817144) || key == StringPool.Lookup(-187817134))
			{
				AddEntry(memoryStream, archive, key, list, decryptor);
			}
			else if (key.Length == 11 && (key.StartsWith(StringPool.Lookup(-187817177)) || key.StartsWith(StringPool.Lookup(-187705131))))
			{
				AddEntry(memoryStream, archive, key, list, decryptor);
			}
		}
		// If nothing matched, the archive is left unchanged and no packed stream is stored.
		if (list.Count == 0)
		{
			return;
		}
		// When anything was packed, one more fixed key is always added as the last part.
		AddEntry(memoryStream, archive, StringPool.Lookup(-187696915), list, decryptor);
		// The directory starts right after the last part body.
		int num = (int)memoryStream.Position;
		MemoryStream memoryStream2 = new MemoryStream();
		memoryStream2.Write(BitConverter.GetBytes(list.Count), 0, 4);
		foreach (QueryOptions item in list)
		{
			archive.zvl().Remove(item.Hint);
			memoryStream2.Write(BitConverter.GetBytes(item.auot), 0, 4);
			memoryStream2.Write(BitConverter.GetBytes(item.Offset), 0, 4);
			memoryStream2.Write(BitConverter.GetBytes(item.Timeout), 0, 2);
			memoryStream2.WriteByte((byte)item.Hint.Length);
			memoryStream2.WriteByte((byte)(item.IsCached ? 1 : 0));
			// The header buffer is still all zeros here, so it supplies the 4 skipped bytes and,
			// below, the 2-byte name terminator that ReadArchive steps over.
			memoryStream2.Write(array, 0, 4);
			memoryStream2.Write(Encoding.Unicode.GetBytes(item.Hint), 0, item.Hint.Length * 2);
			memoryStream2.Write(array, 0, 2);
		}
		int num2 = (int)memoryStream2.Length;
		byte[] array2 = memoryStream2.ToArray();
		array2 = decryptor.ajpw(array2, 0u);
		memoryStream.Write(array2, 0, array2.Length);
		// For example, a directory at 300 with 40 bytes gives a header of 300 then 40, encrypted
		// with key 0.
		Array.Copy(BitConverter.GetBytes(num), 0, array, 0, 4);
		Array.Copy(BitConverter.GetBytes(num2), 0, array, 4, 4);
		array = decryptor.ajpw(array, 0u);
		// Seeks back to overwrite the placeholder, then back again so whoever reads the stored
		// stream starts at the header.
		memoryStream.Seek(0L, SeekOrigin.Begin);
		memoryStream.Write(array, 0, 8);
		memoryStream.Seek(0L, SeekOrigin.Begin);
		archive.zvl().SetStream(StringPool.Lookup(-187817175), memoryStream);
	}

	private static void AddEntry(MemoryStream output, Archive archive, string key, List<QueryOptions> entries, BinaryDecryptor decryptor)
	{
		QueryOptions entry = new QueryOptions();
		entries.Add(entry);
		entry.Hint = key;
		// Timeout holds the entry's 1-based position in the list and also serves as that part's
		// encryption key.
		entry.Timeout = entries.Count;
		entry.auot = (int)output.Position;
		object obj = archive.zvl()[key];
		Stream stream = null;
		// Folders are serialized through a nested Archive and flagged not cached, so ReadArchive
		// parses them back as archives. Any other value is cast to MemoryStream.
		if (obj is ResourceFolder)
		{
			stream = new MemoryStream();
			Archive nested = new Archive((ResourceFolder)obj);
			nested.zvi(stream);
			stream.Seek(0L, SeekOrigin.Begin);
			entry.IsCached = false;
		}
		else
		{
			stream = (MemoryStream)obj;
			entry.IsCached = true;
		}
		byte[] array = StreamHelper.ReadStreamBytes(stream, false);
		array = decryptor.ajpw(array, (uint)entry.Timeout);
		entry.Offset = array.Length;
		output.Write(array, 0, array.Length);
	}
}
