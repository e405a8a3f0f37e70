/*
 * Hash map from reference keys to double values. It is built from parallel arrays indexed by entry
 * slot: buckets holds the first slot of each chain, nextEntries links the slots of a chain, and
 * hashCodes, keys and values hold each entry. Removed slots are marked with hash -1 and linked
 * into a free list, which is reused before the arrays grow. Every mutation increments version, so
 * an enumerator detects changes made while it runs. For an absent key the indexer returns
 * double.MinValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class WeightedMap<TKey> where TKey : class
{
	/// <summary>
	/// Walks slots 0 to count-1 and skips freed ones. An index of -1 means the walk has not started
	/// or has finished.
	/// </summary>
	public sealed class Enumerator2
	{
		private readonly WeightedMap<TKey> map;

		private readonly int version;

		private int index;

		internal Enumerator2(WeightedMap<TKey> map)
		{
			this.map = map;
			version = map.version;
			index = -1;
		}

		/// <summary>
		/// Example: with count 3 and slot 1 removed, it yields slots 0 and 2, then returns false
		/// and resets index to -1, so GetKey then throws.
		/// </summary>
		public bool MoveNext()
		{
			CheckVersion();
			int num;
			while (true)
			{
				num = index + 1;
				index = num;
				if (num >= map.count)
				{
					break;
				}
				if (map.hashCodes[index] >= 0)
				{
					return true;
				}
			}
			index = -1;
			return false;
		}

		public void Reset()
		{
			CheckVersion();
			index = -1;
		}

		[ExposedMember]
		private void CheckVersion()
		{
			if (version != map.version)
			{
				throw new InvalidOperationException("The dictionary has been changed, the enumeration can not proceed.");
			}
		}

		[ExposedMember]
		private void CheckStarted()
		{
			if (index == -1)
			{
				throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
			}
		}

		[ExposedMember]
		public TKey GetKey()
		{
			CheckStarted();
			return map.keys[index];
		}

		[ExposedMember]
		public double GetValue()
		{
			CheckStarted();
			return map.values[index];
		}
	}

	/// <summary>
	/// Presents the keys as an IEnumerable&lt;TKey&gt;; each GetEnumerator call wraps a fresh
	/// Enumerator2.
	/// </summary>
	private sealed class KeyEnumerable : IEnumerable<TKey>, IEnumerable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly WeightedMap<TKey> map;

		internal KeyEnumerable(WeightedMap<TKey> map)
		{
			this.map = map;
		}

		IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator()
		{
			return new KeyEnumerator(map);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new KeyEnumerator(map);
		}

		internal sealed class KeyEnumerator : IEnumerator<TKey>, IDisposable, IEnumerator
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly Enumerator2 enumerator;

			internal KeyEnumerator(WeightedMap<TKey> map)
			{
				enumerator = map.GetEnumerator();
			}

			bool IEnumerator.MoveNext()
			{
				return enumerator.MoveNext();
			}

			void IEnumerator.Reset()
			{
				enumerator.Reset();
			}

			void IDisposable.Dispose()
			{
			}

			public TKey GetCurrentKey()
			{
				return enumerator.GetKey();
			}

			TKey IEnumerator<TKey>.Current
			{
				[ExposedMember]
				get
				{
					return GetCurrentKey();
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return GetCurrentKey();
				}
			}
		}
	}

	/// <summary>
	/// Head slot for each bucket, or -1 when the bucket is empty; null until the first Initialize.
	/// </summary>
	private int[] buckets;

	/// <summary>
	/// Non-negative hash of each used slot, or -1 for a freed slot.
	/// </summary>
	private int[] hashCodes;

	/// <summary>
	/// Next slot in the same chain, or, for a freed slot, the next free slot.
	/// </summary>
	private int[] nextEntries;

	/// <summary>
	/// Padded with default entries to the array size so it can be indexed like the arrays.
	/// </summary>
	private List<TKey> keys;

	private double[] values;

	/// <summary>
	/// Number of slots ever used, freed ones included; CountActive subtracts freeCount.
	/// </summary>
	private int count;

	private int version;

	private int freeList;

	private int freeCount;

	private KeyEnumerable keyCollection;

	/// <summary>
	/// Never assigned, so removed slots receive null and 0.
	/// </summary>
	private readonly TKey defaultKey;

	private readonly double defaultValue;

	/// <summary>
	/// A capacity of 0 leaves the arrays null until the first insert.
	/// </summary>
	public WeightedMap(int capacity)
	{
		ArgumentGuard.CheckNotNegative(capacity, "capacity");
		if (capacity > 0)
		{
			Initialize(capacity);
		}
	}

	/// <summary>
	/// A null source gives capacity 0 in the chained constructor, and CheckNotNull then reports it.
	/// </summary>
	public WeightedMap(WeightedMap<TKey> dictionary)
		: this(dictionary?.CountActive() ?? 0)
	{
		ArgumentGuard.CheckNotNull(dictionary, "dictionary");
		Enumerator2 enumerator = dictionary.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Add(enumerator.GetKey(), enumerator.GetValue());
		}
	}

	private static readonly double MissingValue = GetMissingValue();

	public void Add(TKey key, double value)
	{
		Insert(key, value, true);
	}

	public void Clear()
	{
		if (count == 0)
		{
			return;
		}
		// Only the first count slots can hold data, so only those are cleared; every bucket is
		// reset.
		ResetBuckets(buckets);
		Array.Clear(hashCodes, 0, count);
		Array.Clear(nextEntries, 0, count);
		for (int i = 0; i < count; i++)
		{
			keys[i] = default(TKey);
		}
		Array.Clear(values, 0, count);
		freeList = -1;
		count = 0;
		freeCount = 0;
		version++;
	}

	private static void ResetBuckets(int[] array)
	{
		int i = 0;
		for (int num = array.Length; i < num; i++)
		{
			array[i] = -1;
		}
	}

	public bool ContainsKey(TKey key)
	{
		return FindEntry(key) >= 0;
	}

	public bool ContainsValue(double value)
	{
		for (int i = 0; i < count; i++)
		{
			if (hashCodes[i] >= 0 && ValuesEqual(values[i], value))
			{
				return true;
			}
		}
		return false;
	}

	public Enumerator2 GetEnumerator()
	{
		return new Enumerator2(this);
	}

	private int FindEntry(TKey key)
	{
		CheckKey(key);
		if (buckets != null)
		{
			int hashCode = GetKeyHash(key);
			for (int num = buckets[hashCode % buckets.Length]; num >= 0; num = nextEntries[num])
			{
				if (hashCodes[num] == hashCode && KeysEqual(keys[num], key))
				{
					return num;
				}
			}
		}
		return -1;
	}

	private void Initialize(int capacity)
	{
		int size = FloatComparer.GetPrime(capacity);
		buckets = new int[size];
		ResetBuckets(buckets);
		hashCodes = new int[size];
		nextEntries = new int[size];
		keys = new List<TKey>(size);
		for (int i = 0; i < size; i++)
		{
			keys.Add(default(TKey));
		}
		values = new double[size];
		freeList = -1;
	}

	/// <summary>
	/// If the key exists, this either throws or overwrites the value. Otherwise a freed slot is
	/// reused first, and the new entry is placed at the head of its chain.
	/// </summary>
	private void Insert(TKey key, double value, bool throwIfExists)
	{
		CheckKey(key);
		if (buckets == null)
		{
			Initialize(0);
		}
		int num = GetKeyHash(key);
		for (int num2 = buckets[num % buckets.Length]; num2 >= 0; num2 = nextEntries[num2])
		{
			if (hashCodes[num2] == num && KeysEqual(keys[num2], key))
			{
				if (throwIfExists)
				{
					throw new InvalidOperationException("A value with the specified key has already been added.");
				}
				values[num2] = value;
				version++;
				return;
			}
		}
		int num3;
		if (freeCount > 0)
		{
			num3 = freeList;
			freeList = nextEntries[num3];
			freeCount--;
		}
		else
		{
			// The arrays grow only when no freed slot is available and every slot has been used.
			if (count == hashCodes.Length)
			{
				Resize();
			}
			num3 = count;
			count++;
		}
		int num4 = num % buckets.Length;
		hashCodes[num3] = num;
		nextEntries[num3] = buckets[num4];
		keys[num3] = key;
		values[num3] = value;
		buckets[num4] = num3;
		version++;
	}

	private void Resize()
	{
		// Bucket indexes depend on the array size, so every chain is rebuilt. Example: a hash of
		// 10 goes to bucket 3 when the size is 7 and to bucket 10 when the size is 17.
		int size = FloatComparer.GetPrime(count * 2);
		int[] newBuckets = new int[size];
		ResetBuckets(newBuckets);
		int[] newHashCodes = new int[size];
		Array.Copy(hashCodes, 0, newHashCodes, 0, count);
		int[] newNextEntries = new int[size];
		for (int i = count; i < size; i++)
		{
			keys.Add(default(TKey));
		}
		double[] newValues = new double[size];
		Array.Copy(values, 0, newValues, 0, count);
		values = newValues;
		for (int i = 0; i < count; i++)
		{
			int num = newHashCodes[i] % size;
			newNextEntries[i] = newBuckets[num];
			newBuckets[num] = i;
		}
		buckets = newBuckets;
		hashCodes = newHashCodes;
		nextEntries = newNextEntries;
	}

	public bool Remove(TKey key)
	{
		CheckKey(key);
		if (buckets != null)
		{
			int hashCode = GetKeyHash(key);
			int num = hashCode % buckets.Length;
			// Tracks the previous slot in the chain so a match can be unlinked; -1 means the match
			// is the chain head.
			int num2 = -1;
			for (int num3 = buckets[num]; num3 >= 0; num3 = nextEntries[num3])
			{
				if (hashCodes[num3] == hashCode && KeysEqual(keys[num3], key))
				{
					if (num2 < 0)
					{
						buckets[num] = nextEntries[num3];
					}
					else
					{
						nextEntries[num2] = nextEntries[num3];
					}
					// A hash of -1 makes the enumerator and ContainsValue skip this slot.
					hashCodes[num3] = -1;
					nextEntries[num3] = freeList;
					keys[num3] = defaultKey;
					values[num3] = defaultValue;
					freeList = num3;
					freeCount++;
					version++;
					return true;
				}
				num2 = num3;
			}
		}
		return false;
	}

	private static void CheckKey(TKey key)
	{
		if (key == null)
		{
			throw new ArgumentNullException("key");
		}
	}

	private static int GetKeyHash(TKey key)
	{
		// Clearing the sign bit keeps hashes non-negative, so -1 can mark free slots without
		// clashing; for example, a hash of -1 becomes 0x7FFFFFFF.
		return key.GetHashCode() & 0x7FFFFFFF;
	}

	private static bool KeysEqual(TKey first, TKey second)
	{
		return first.Equals(second);
	}

	private static bool ValuesEqual(double first, double second)
	{
		// Exact comparison, so NaN never matches, not even NaN itself.
		return first == second;
	}

	private static double GetMissingValue()
	{
		return double.MinValue;
	}

	/// <summary>
	/// A key stored with double.MinValue looks missing through the indexer; use ContainsKey to tell
	/// the two apart.
	/// </summary>
	public static bool IsMissingValue(double value)
	{
		return ValuesEqual(value, MissingValue);
	}

	public int CountActive()
	{
		return count - freeCount;
	}

	public IEnumerable<TKey> Keys()
	{
		if (keyCollection == null)
		{
			keyCollection = new KeyEnumerable(this);
		}
		return keyCollection;
	}

	public double this[TKey key]
	{
		get
		{
			int num = FindEntry(key);
			if (num >= 0)
			{
				return values[num];
			}
			return MissingValue;
		}
		set
		{
			Insert(key, value, false);
		}
	}
}
