/*
 * Memoizes fixed-length float vectors under float keys, storing each vector quantized to bytes
 * (value × 255, truncated) in blocks of 1024 vectors. Keys are hashed into a uint, or into a ulong
 * when the key length exceeds 4, and the hash maps to the vector's slot index. A VectorCache of
 * recent vectors is checked first and updated on every hit and add. Once 300000 entries exist, the
 * next add clears the store and restarts at slot 0.
 */
using System.Collections.Generic;

internal sealed class FloatVectorCache
{
	private readonly int blockSize;

	private readonly int vectorLength;

	private readonly VectorCache recentVectors;

	private readonly bool useLongKeys;

	private readonly Dictionary<uint, int> shortKeys = new Dictionary<uint, int>();

	private readonly Dictionary<ulong, int> longKeys = new Dictionary<ulong, int>();

	private int lastIndex = -1;

	private List<byte[]> blocks = new List<byte[]>();

	private readonly int maxEntries = 300000;

	/// <summary>
	/// Defaults to 4-byte keys and 3-component vectors.
	/// </summary>
	internal FloatVectorCache()
		: this(4, 3)
	{
	}

	internal FloatVectorCache(int vectorLength)
		: this(4, vectorLength)
	{
	}

	internal FloatVectorCache(int keyLength, int vectorLength)
	{
		this.vectorLength = vectorLength;
		recentVectors = new VectorCache(this.vectorLength);
		blockSize = 1024 * this.vectorLength;
		useLongKeys = keyLength > 4;
		Reset();
	}

	private void Reset()
	{
		lastIndex = -1;
		blocks = new List<byte[]>();
		shortKeys.Clear();
		longKeys.Clear();
	}

	internal bool TryGetVector(float[] key, float[] result)
	{
		if (!useLongKeys)
		{
			return TryGetShort(key, result);
		}
		return TryGetLong(key, result);
	}

	internal void AddVector(float[] key, float[] values)
	{
		if (!useLongKeys)
		{
			AddShort(key, values);
			return;
		}
		AddLong(key, values);
	}

	private bool TryGetShort(float[] key, float[] result)
	{
		uint hash = HashShort(key);
		if (recentVectors.TryGetCached(hash, result))
		{
			return true;
		}
		int index;
		if (shortKeys.TryGetValue(hash, out index))
		{
			byte[] block;
			int offset;
			Locate(index, out block, out offset);
			for (int i = 0; i < result.Length; i++)
			{
				// Stored bytes are scaled back to 0–1, so 0.5, saved as 127, reads back as about
				// 0.498.
				result[i] = block[offset + i] / 255f;
			}
			recentVectors.Store(hash, result);
			return true;
		}
		return false;
	}

	private bool TryGetLong(float[] key, float[] result)
	{
		ulong hash = HashLong(key);
		if (recentVectors.TryGetCached(hash, result))
		{
			return true;
		}
		int index;
		if (longKeys.TryGetValue(hash, out index))
		{
			byte[] block;
			int offset;
			Locate(index, out block, out offset);
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = block[offset + i] / 255f;
			}
			recentVectors.Store(hash, result);
			return true;
		}
		return false;
	}

	private void AddShort(float[] key, float[] values)
	{
		uint hash = HashShort(key);
		if (lastIndex >= maxEntries)
		{
			Reset();
		}
		lastIndex++;
		byte[] block;
		int offset;
		Locate(lastIndex, out block, out offset);
		for (int i = 0; i < values.Length; i++)
		{
			block[offset + i] = (byte)(values[i] * 255f);
		}
		// Dictionary.Add throws on a hash already present, so the same key cannot be added twice
		// between resets.
		shortKeys.Add(hash, lastIndex);
		recentVectors.Store(hash, values);
	}

	private void AddLong(float[] key, float[] values)
	{
		ulong hash = HashLong(key);
		if (lastIndex >= maxEntries)
		{
			Reset();
		}
		lastIndex++;
		byte[] block;
		int offset;
		Locate(lastIndex, out block, out offset);
		for (int i = 0; i < values.Length; i++)
		{
			block[offset + i] = (byte)(values[i] * 255f);
		}
		longKeys.Add(hash, lastIndex);
		recentVectors.Store(hash, values);
	}

	private void Locate(int index, out byte[] block, out int offset)
	{
		// blockSize holds 1024 vectors. With 3-component vectors, slot 1500 lands in block 1 at
		// offset 4500 - 3072 = 1428; missing blocks are allocated on demand.
		int blockIndex = index * vectorLength / blockSize;
		while (blockIndex >= blocks.Count)
		{
			blocks.Add(new byte[blockSize]);
		}
		offset = index * vectorLength - blockSize * blockIndex;
		block = blocks[blockIndex];
	}

	internal static uint HashShort(float[] key)
	{
		uint hash = 0u;
		for (int i = 0; i < key.Length; i++)
		{
			// Each component becomes a byte placed 8 bits higher per position, so {1, 0.5, 0}
			// gives 255 + (127 << 8) = 32767. Components above 1 spill into neighbouring bytes.
			hash += (uint)(key[i] * 255f) << i * 8;
		}
		return hash;
	}

	internal static ulong HashLong(float[] key)
	{
		ulong hash = 0UL;
		for (int i = 0; i < key.Length; i++)
		{
			hash += (ulong)(key[i] * 255f) << i * 8;
		}
		return hash;
	}
}
