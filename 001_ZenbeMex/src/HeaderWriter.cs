/*
 * Holds header values (a hash, an algorithm name, an iteration count and four integer sizes) that
 * ReadHeaders fills from a reader, WriteDefaults presets and WriteHeaders emits. Nothing is
 * validated, so the hash must be set by ReadHeaders or WriteDefaults before WriteHeaders, because
 * Convert.ToBase64String throws on null.
 */
using System;

internal sealed class HeaderWriter
{
	private byte[] hashBytes;

	private string algorithm;

	private int iterationCount;

	private int saltSize;

	private int keySize;

	private int blockSize;

	private int tagSize;

	internal void ReadHeaders(BoolParser reader)
	{
		// Loops while aavb() holds. Null names and names matching no table entry are skipped
		// without reading a value, and a repeated name overwrites the earlier value.
		while (reader.aavb())
		{
			string text = reader.aavj();
			if (text == null)
			{
				continue;
			}
			if (text == StringTable.cgza(1247645848))
			{
				// A value that is not valid Base64 makes Convert.FromBase64String throw
				// FormatException.
				SetHashBytes(Convert.FromBase64String(reader.aavm()));
			}
			else if (text == StringTable.cgza(1247762917))
			{
				SetAlgorithm(reader.aavm());
			}
			else if (text == StringTable.cgza(1247762883))
			{
				SetIterationCount(reader.aavn());
			}
			else if (text == StringTable.cgza(1247762876))
			{
				SetSaltSize(reader.aavn());
			}
			else if (text == StringTable.cgza(1247762854))
			{
				SetKeySize(reader.aavn());
			}
			else if (text == StringTable.cgza(1247762830))
			{
				SetBlockSize(reader.aavn());
			}
			else if (text == StringTable.cgza(1247762802))
			{
				SetTagSize(reader.aavn());
			}
		}
	}

	internal void WriteHeaders(ElementWriter4 writer)
	{
		// Writes only the algorithm, iteration count, salt size and hash, between the named and
		// the unnamed brdo calls; the key, block and tag sizes are not written.
		writer.brdo(StringTable.cgza(1247762791));
		writer.eycp(StringTable.cgza(1247762753), GetAlgorithm());
		writer.eyco(StringTable.cgza(1247762726), GetIterationCount());
		writer.eyco(StringTable.cgza(1247762702), GetSaltSize());
		writer.eycp(StringTable.cgza(1247762671), Convert.ToBase64String(GetHashBytes()));
		writer.brdo();
	}

	internal void WriteDefaults()
	{
		// Presets a salt size of 1024, a 16-byte hash from GuidFactory.byod and 32 iterations; the
		// key, block and tag sizes keep their current values, which are 0 on a new instance.
		SetAlgorithm(StringTable.cgza(1247762643));
		SetSaltSize(1024);
		SetHashBytes(GuidFactory.byod(16));
		SetIterationCount(32);
	}

	internal bool IsAlgorithmSet()
	{
		// Ordinal string equality against one table entry; a null algorithm gives false.
		return GetAlgorithm() == StringTable.cgza(1247762638);
	}

	internal byte[] GetHashBytes()
	{
		return hashBytes;
	}

	internal void SetHashBytes(byte[] value)
	{
		hashBytes = value;
	}

	internal string GetAlgorithm()
	{
		return algorithm;
	}

	private void SetAlgorithm(string value)
	{
		algorithm = value;
	}

	internal int GetIterationCount()
	{
		return iterationCount;
	}

	private void SetIterationCount(int value)
	{
		iterationCount = value;
	}

	internal int GetSaltSize()
	{
		return saltSize;
	}

	private void SetSaltSize(int value)
	{
		saltSize = value;
	}

	internal int GetKeySize()
	{
		return keySize;
	}

	private void SetKeySize(int value)
	{
		keySize = value;
	}

	internal int GetBlockSize()
	{
		return blockSize;
	}

	private void SetBlockSize(int value)
	{
		blockSize = value;
	}

	internal int GetTagSize()
	{
		return tagSize;
	}

	private void SetTagSize(int value)
	{
		tagSize = value;
	}
}
