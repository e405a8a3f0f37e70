/*
 * Keeps string-keyed entries in a hash table built from parallel arrays. buckets holds the first
 * slot of each chain, next links slots within a chain, and hashCodes, keys and values hold each
 * slot's data. Removed slots are marked with hash -1 and linked into a free list through next, and
 * Insert reuses them before adding new slots. Every change bumps version, so a Cursor created
 * earlier throws instead of walking changed storage. The key and value collections and their
 * enumerators all walk the slots through a Cursor. The caseSensitive flag, set at construction,
 * picks both the hash function and the key comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class StringKeyedDictionary<T> where T : class
{
	/// <summary>
	/// Captures the dictionary's version when it is created, so any later Add, Remove, Clear or
	/// indexer set makes Advance and Reset throw. A position of -1 means there is no current entry.
	/// </summary>
	public sealed class Cursor
	{
		private readonly StringKeyedDictionary<T> dictionary;

		private readonly int version;

		private int position;

		internal Cursor(StringKeyedDictionary<T> d)
		{
			dictionary = d;
			version = d.version;
			position = -1;
		}

		public bool Advance()
		{
			CheckVersion();
			// Scans slots up to count and skips freed ones, whose hash code is -1.
			while (++position < dictionary.count)
			{
				if (dictionary.hashCodes[position] >= 0)
				{
					return true;
				}
			}
			// Once past the end the cursor goes back to -1, so CurrentKey and CurrentValue throw
			// until Advance succeeds again.
			position = -1;
			return false;
		}

		public void Reset()
		{
			CheckVersion();
			position = -1;
		}

		private void CheckVersion()
		{
			if (version != dictionary.version)
			{
				throw new InvalidOperationException(StringTable.cgza(1247038589));
			}
		}

		private void CheckPosition()
		{
			if (position == -1)
			{
				throw new InvalidOperationException(StringTable.cgza(1247038517));
			}
		}

		public string CurrentKey()
		{
			CheckPosition();
			return dictionary.keys[position];
		}

		public T CurrentValue()
		{
			CheckPosition();
			return dictionary.values[position];
		}
	}

	/// <summary>
	/// Each enumeration opens a fresh Cursor, so the collection reflects the live dictionary.
	/// Dispose has nothing to release.
	/// </summary>
	private sealed class ValueCollection2 : IEnumerable<T>, IEnumerable
	{
		internal sealed class ValueEnumerator : IEnumerator<T>, IDisposable, IEnumerator
		{
			private readonly Cursor cursor;

			internal ValueEnumerator(StringKeyedDictionary<T> d)
			{
				cursor = d.CreateCursor();
			}

			bool IEnumerator.MoveNext()
			{
				return cursor.Advance();
			}

			void IEnumerator.Reset()
			{
				cursor.Reset();
			}

			void IDisposable.Dispose()
			{
			}

			public T CurrentValue()
			{
				return cursor.CurrentValue();
			}

			T IEnumerator<T>.Current
			{
				get
				{
					return CurrentValue();
				}
			}

			object IEnumerator.Current => CurrentValue();
		}

		private readonly StringKeyedDictionary<T> dictionary;

		internal ValueCollection2(StringKeyedDictionary<T> d)
		{
			dictionary = d;
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return new ValueEnumerator(dictionary);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new ValueEnumerator(dictionary);
		}
	}

	private sealed class KeyCollection : IEnumerable<string>, IEnumerable
	{
		internal sealed class KeyEnumerator : IEnumerator<string>, IDisposable, IEnumerator
		{
			private readonly Cursor cursor;

			internal KeyEnumerator(StringKeyedDictionary<T> d)
			{
				cursor = d.CreateCursor();
			}

			bool IEnumerator.MoveNext()
			{
				return cursor.Advance();
			}

			void IEnumerator.Reset()
			{
				cursor.Reset();
			}

			void IDisposable.Dispose()
			{
			}

			public string CurrentKey()
			{
				return cursor.CurrentKey();
			}

			string IEnumerator<string>.Current
			{
				get
				{
					return CurrentKey();
				}
			}

			object IEnumerator.Current => CurrentKey();
		}

		private readonly StringKeyedDictionary<T> dictionary;

		internal KeyCollection(StringKeyedDictionary<T> d)
		{
			dictionary = d;
		}

		IEnumerator<string> IEnumerable<string>.GetEnumerator()
		{
			return new KeyEnumerator(dictionary);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new KeyEnumerator(dictionary);
		}
	}

	/// <summary>
	/// The head slot index for each bucket, or -1 when the bucket is empty.
	/// </summary>
	private int[] buckets;

	/// <summary>
	/// The masked hash of each slot. A value of -1 marks a slot freed by Remove.
	/// </summary>
	private int[] hashCodes;

	/// <summary>
	/// The next slot in the same bucket chain or, for freed slots, the next free slot. -1 ends a
	/// chain.
	/// </summary>
	private int[] next;

	private List<string> keys;

	private List<T> values;

	/// <summary>
	/// The number of slots ever used, freed ones included, so the live size is count - freeCount.
	/// </summary>
	private int count;

	private int version;

	private int freeList;

	private int freeCount;

	private bool ignoreCase;

	private KeyCollection keyCollection;

	private ValueCollection2 valueCollection;

	private readonly string emptyKey;

	private readonly T emptyValue;

	public StringKeyedDictionary()
		: this(0)
	{
	}

	/// <summary>
	/// With capacity 0 no arrays are allocated, and Insert creates them on the first add.
	/// </summary>
	public StringKeyedDictionary(int capacity)
	{
		ArgumentGuard.byjm(capacity, StringTable.cgza(1247038791));
		if (capacity > 0)
		{
			Initialize(capacity);
		}
	}

	/// <summary>
	/// The capacity comes from the source's Count. A null source gives 0 here and is then rejected
	/// by the guard below.
	/// </summary>
	public StringKeyedDictionary(StringKeyedDictionary<T> dictionary)
		: this(dictionary?.Count() ?? 0)
	{
		ArgumentGuard.byjl(dictionary, StringTable.cgza(1247036391));
		Cursor enumerator = dictionary.CreateCursor();
		while (enumerator.Advance())
		{
			Add(enumerator.CurrentKey(), enumerator.CurrentValue());
		}
	}

	public StringKeyedDictionary(bool caseSensitive)
		: this()
	{
		ignoreCase = !caseSensitive;
	}

	public StringKeyedDictionary(int capacity, bool caseSensitive)
		: this(capacity)
	{
		ignoreCase = !caseSensitive;
	}

	public StringKeyedDictionary(StringKeyedDictionary<T> dictionary, bool caseSensitive)
		: this(dictionary?.Count() ?? 0, caseSensitive)
	{
		ArgumentGuard.byjl(dictionary, StringTable.cgza(1247036391));
		Cursor enumerator = dictionary.CreateCursor();
		while (enumerator.Advance())
		{
			Add(enumerator.CurrentKey(), enumerator.CurrentValue());
		}
	}

	public void Add(string key, T value)
	{
		Insert(key, value, true);
	}

	/// <summary>
	/// Resets only the used prefix of slots and keeps the array sizes. When the dictionary is
	/// already empty, not even version changes.
	/// </summary>
	public void Clear()
	{
		if (count != 0)
		{
			FillNegative(buckets);
			Array.Clear(hashCodes, 0, count);
			Array.Clear(next, 0, count);
			for (int i = 0; i < count; i++)
			{
				keys[i] = null;
			}
			for (int j = 0; j < count; j++)
			{
				values[j] = null;
			}
			freeList = -1;
			count = 0;
			freeCount = 0;
			version++;
		}
	}

	private static void FillNegative(int[] array)
	{
		int num = array.Length;
		for (int i = 0; i < num; i++)
		{
			array[i] = -1;
		}
	}

	public bool ContainsKey(string key)
	{
		return FindEntry(key) >= 0;
	}

	/// <summary>
	/// A linear scan over the live slots, so its cost grows with the number of slots used rather
	/// than with the number of entries.
	/// </summary>
	public bool ContainsValue(T val)
	{
		for (int i = 0; i < count; i++)
		{
			if (hashCodes[i] >= 0 && ValuesEqual(values[i], val))
			{
				return true;
			}
		}
		return false;
	}

	public Cursor CreateCursor()
	{
		return new Cursor(this);
	}

	private int FindEntry(string key)
	{
		CheckKey(key);
		if (buckets != null)
		{
			int num = GetHash(key);
			// The bucket is the hash modulo the bucket count. For example, hash 13 with 7 buckets
			// starts at bucket 6.
			int i = buckets[num % buckets.Length];
			for (; i >= 0; i = next[i])
			{
				if (hashCodes[i] == num && KeysEqual(keys[i], key))
				{
					return i;
				}
			}
		}
		return -1;
	}

	private void Initialize(int capacity)
	{
		int num = MathUtil.adyf(capacity);
		buckets = new int[num];
		FillNegative(buckets);
		hashCodes = new int[num];
		next = new int[num];
		keys = new List<string>(num);
		// keys and values are lists padded with nulls so they can be indexed by slot like the
		// parallel arrays.
		for (int i = 0; i < num; i++)
		{
			keys.Add(null);
		}
		values = new List<T>(num);
		for (int j = 0; j < num; j++)
		{
			values.Add(null);
		}
		freeList = -1;
	}

	/// <summary>
	/// With add true an existing key throws. With add false, as the indexer setter passes, the
	/// stored value is replaced.
	/// </summary>
	private void Insert(string key, T value, bool add)
	{
		CheckKey(key);
		if (buckets == null)
		{
			Initialize(0);
		}
		int num = GetHash(key);
		int num2 = buckets[num % buckets.Length];
		while (true)
		{
			if (num2 >= 0)
			{
				if (hashCodes[num2] == num && KeysEqual(keys[num2], key))
				{
					break;
				}
				num2 = next[num2];
				continue;
			}
			int num3;
			// Freed slots are reused last-freed first, before count grows.
			if (freeCount > 0)
			{
				num3 = freeList;
				freeList = next[num3];
				freeCount--;
			}
			else
			{
				// Storage grows only when there are no free slots and every slot is used.
				if (count == hashCodes.Length)
				{
					Resize();
				}
				num3 = count;
				count++;
			}
			int num4 = num % buckets.Length;
			hashCodes[num3] = num;
			// The new slot is pushed onto the front of its bucket's chain.
			next[num3] = buckets[num4];
			keys[num3] = key;
			values[num3] = value;
			buckets[num4] = num3;
			version++;
			return;
		}
		if (add)
		{
			throw new InvalidOperationException(StringTable.cgza(1247036374));
		}
		values[num2] = value;
		version++;
	}

	/// <summary>
	/// Every slot must be rehashed because the bucket depends on the array length. Resize is
	/// reached only when freeCount is 0, so every slot below count is live and no free list has to
	/// be kept. keys and values are extended in place rather than copied.
	/// </summary>
	private void Resize()
	{
		int num = MathUtil.adyf(count * 2);
		int[] array = new int[num];
		FillNegative(array);
		int[] array2 = new int[num];
		Array.Copy(hashCodes, 0, array2, 0, count);
		for (int i = count; i < num; i++)
		{
			keys.Add(null);
		}
		for (int i = count; i < num; i++)
		{
			values.Add(null);
		}
		int[] array3 = new int[num];
		for (int i = 0; i < count; i++)
		{
			// For example, hash 13 moves from bucket 6 with 7 buckets to bucket 13 with 17.
			// Pushing onto the head reverses slot order within each chain.
			int num2 = array2[i] % num;
			array3[i] = array[num2];
			array[num2] = i;
		}
		buckets = array;
		hashCodes = array2;
		next = array3;
	}

	/// <summary>
	/// num3 tracks the previous slot so that a match in the middle of a chain can be unlinked. The
	/// freed slot then becomes the head of the free list.
	/// </summary>
	public bool Remove(string key)
	{
		CheckKey(key);
		if (buckets != null)
		{
			int num = GetHash(key);
			int num2 = num % buckets.Length;
			int num3 = -1;
			for (int num4 = buckets[num2]; num4 >= 0; num4 = next[num4])
			{
				if (hashCodes[num4] == num && KeysEqual(keys[num4], key))
				{
					if (num3 < 0)
					{
						buckets[num2] = next[num4];
					}
					else
					{
						next[num3] = next[num4];
					}
					hashCodes[num4] = -1;
					next[num4] = freeList;
					keys[num4] = emptyKey;
					values[num4] = emptyValue;
					freeList = num4;
					freeCount++;
					version++;
					return true;
				}
				num3 = num4;
			}
		}
		return false;
	}

	private static void CheckKey(string key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1247037376));
		}
	}

	private int GetHash(string key)
	{
		if (ignoreCase)
		{
			// Masking clears the sign bit, so the modulo index is non-negative and no live hash
			// can equal the -1 free marker.
			return StringHasher.erkh(key) & 0x7FFFFFFF;
		}
		return key.GetHashCode() & 0x7FFFFFFF;
	}

	private bool KeysEqual(string first, string second)
	{
		if (ignoreCase)
		{
			return StringHelper.dwli(first, second);
		}
		return first.Equals(second, StringComparison.Ordinal);
	}

	private static bool ValuesEqual(T first, T second)
	{
		if (first == null)
		{
			return second == null;
		}
		return first.Equals(second);
	}

	public static bool IsNullValue(T value)
	{
		return value == null;
	}

	public int Count()
	{
		return count - freeCount;
	}

	public IEnumerable<string> Keys()
	{
		if (keyCollection == null)
		{
			keyCollection = new KeyCollection(this);
		}
		return keyCollection;
	}

	public IEnumerable<T> Values()
	{
		return valueCollection ?? (valueCollection = new ValueCollection2(this));
	}

	/// <summary>
	/// A missing key returns null rather than throwing, so a missing key and a key stored with a
	/// null value both read as null. The setter adds or overwrites.
	/// </summary>
	public T this[string key]
	{
		get
		{
			int num = FindEntry(key);
			if (num < 0)
			{
				return null;
			}
			return values[num];
		}
		set
		{
			Insert(key, value, add: false);
		}
	}
}
