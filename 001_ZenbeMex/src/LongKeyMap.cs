/*
 * Implements a hash map from long keys to reference-type values using separate chaining over
 * parallel arrays (bucket heads, per-slot hash codes, chain links, keys) plus a List of values
 * kept at the same length. Insert, Remove and FindEntry all hash the key, pick a bucket by modulo
 * and walk the chain through next. Removed slots are marked by a hash code of -1 and pushed onto a
 * free list that Insert reuses before taking new slots. Every mutation bumps version, and
 * EntryCursor and the value enumerator snapshot it so they throw if the map changes during
 * iteration.
 */
using System;

/// <summary>
/// 以long为键的哈希字典
/// </summary>	
internal sealed class LongKeyMap<T0> where T0 : class
{
	/// <summary>
	/// Each bucket holds the slot index that starts its chain, or -1 when the bucket is empty.
	/// </summary>
	private int[] buckets;
	/// <summary>
	/// Stored hash per slot; a value of -1 marks a free slot, which MoveNext and ContainsValue use
	/// to skip removed entries.
	/// </summary>
	private int[] hashCodes;
	/// <summary>
	/// Chain link to the next slot in the same bucket; for free slots it instead links the free
	/// list, ending in -1.
	/// </summary>
	private int[] next;
	private long[] keys;
	private System.Collections.Generic.List<T0> values;
	/// <summary>
	/// Count of slots handed out so far; slots below it may be live or free, slots at or above it
	/// have never been used since the last Clear.
	/// </summary>
	private int used;
	/// <summary>
	/// Bumped on every add, overwrite, remove and non-empty Clear, so cursors can detect changes.
	/// </summary>
	private int version;
	/// <summary>
	/// Index of the most recently freed slot, or -1 when the free list is empty.
	/// </summary>
	private int freeList;
	private int freeCount;
	private LongKeyMap<T0>.ValueCollection2 valueCollection;
	private readonly long emptyKey;
	private readonly T0 emptyValue;

	/// <summary>
	/// 初始化对象， 键值容量为0.
	/// </summary>
	public LongKeyMap()
		: this(0)
	{
	}

	/// <summary>
	/// 初始化对象， 键值指定的容量.
	/// </summary>
	/// <param name="createFromDictionaryCapacity"></param>
	public LongKeyMap(int createFromDictionaryCapacity)
	{
		ArgumentGuard.byjm(createFromDictionaryCapacity, StringTable.cgza(1247038791));

		// A capacity of 0 leaves every array null; the first Insert allocates them.
		if (createFromDictionaryCapacity > 0)
		{
			Initialize(createFromDictionaryCapacity);
		}
	}

	/// <summary>
	/// 初始化对象
	/// </summary>
	/// <param name="dictionary">源字典.</param>
	public LongKeyMap(LongKeyMap<T0> dictionary)
		: this(dictionary != null ? dictionary.Count() : 0)
	{
		// The chained constructor has already read the source's Count, turning a null source into
		// capacity 0 before this guard is reached.
		ArgumentGuard.byjl(dictionary, StringTable.cgza(1247036391));
		
		// Copies through Add, which throws on a duplicate key; none occur here because the
		// source's keys are already unique.
		LongKeyMap<T0>.EntryCursor cursor = dictionary.GetCursor();
		while (cursor.MoveNext())
		{
			this.Add(cursor.CurrentKey(), cursor.CurrentValue());
		}
	}


	/// <summary>
	/// 添加键值
	/// </summary>
	/// <param name="key">键值.</param>
	/// <param name="value">键值.</param>
	public void Add(long key, T0 value)
	{
		this.Insert(key, value, true);
	}

	/// <summary>
	/// Removes all items from dictionary.
	/// </summary>
	public void Clear()
	{
		// Also covers a map whose arrays were never allocated, since used is still 0 then.
		if (this.used == 0)
		{
			return;
		}
		LongKeyMap<T0>.InitializeBuckets(this.buckets);
		// Only the first used slots can hold data, so the rest of each array is left alone.
		Array.Clear(this.hashCodes, 0, this.used);
		Array.Clear(this.next, 0, this.used);
		Array.Clear(this.keys, 0, this.used);
		// Values are reset so the map no longer holds references to removed objects.
		for (int i = 0; i < this.used; i++)
		{
			this.values[i] = default(T0);
		}
		this.freeList = -1;
		this.used = 0;
		this.freeCount = 0;
		this.version++;
	}

	/// <summary>
	/// 初始化数组
	/// </summary>
	/// <param name="array"></param>
	private static void InitializeBuckets(int[] array)
	{
		int N = array.Length;
		for (int i = 0; i < N; i++)
		{
			array[i] = -1;
		}
	}
	
	/// <summary>
	/// Returns true if dictionary contains a specified key.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <returns>Returns true if dictionary contains a specified key.</returns>
	public bool ContainsKey(long key)
	{
		return this.FindEntry(key) >= 0;
	}
	
	/// <summary>
	/// Returns true if dictionary contains a specified value.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <returns>Returns true if dictionary contains a specified value.</returns>
	public bool ContainsValue(T0 value)
	{
		// Linear scan over every slot ever used, skipping free ones, so the cost grows with used
		// rather than with Count.
		for (int i = 0; i < this.used; i++)
		{
			if (this.hashCodes[i] >= 0 && LongKeyMap<T0>.ValuesEqual(this.values[i], value))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 初始化枚举器对象
	/// </summary>
	/// <returns>返回枚举器</returns>
	public LongKeyMap<T0>.EntryCursor GetCursor()
	{
		return new LongKeyMap<T0>.EntryCursor(this);
	}

	/// <summary>
	/// 获取key在当前查询列表中的索引
	/// </summary>
	/// <param name="key">键值.</param>
	/// <returns>索引.</returns>
	private int FindEntry(long key)
	{
		if (this.buckets != null)
		{
			int code = LongKeyMap<T0>.GetKeyHash(key);
			// The hash is non-negative, so the modulo is a valid index; for example, with 7
			// buckets a hash of 10 starts at bucket 3.
			int num = this.buckets[code % this.buckets.Length];
			while (num >= 0)
			{
				if (this.hashCodes[num] == code && LongKeyMap<T0>.KeysEqual(this.keys[num], key))
				{
					return num;
				}
				num = this.next[num];
			}
		}
		return -1;
	}

	/// <summary>
	/// 初始化容量
	/// </summary>
	/// <param name="capacity"></param>
	private void Initialize(int capacity)
	{
		// The arrays and the values list all share this length, which Insert checks through
		// hashCodes.Length to decide when to resize.
		int s = MathUtil.adyf(capacity);
		this.buckets = new int[s];
		LongKeyMap<T0>.InitializeBuckets(this.buckets);
		this.hashCodes = new int[s];
		this.next = new int[s];
		this.keys = new long[s];
		this.values = new System.Collections.Generic.List<T0>(s);
		// The list is padded with defaults so that values[i] can be assigned by index like the
		// arrays.
		for (int i = 0; i < s; i++)
		{
			this.values.Add(default(T0));
		}
		this.freeList = -1;
	}
	
	/// <summary>
	/// 试图给字典添加一个值，如果字典容量不足将会重置字典组合
	/// </summary>
	/// <param name="key">键值.</param>
	/// <param name="value">数值.</param>
	/// <param name="throwOnDuplicate">重复数据.</param>
	private void Insert(long key, T0 value, bool throwOnDuplicate)
	{
		if (this.buckets == null)
		{
			Initialize(0);
		}
		int num = LongKeyMap<T0>.GetKeyHash(key);
		// Walks the key's chain first, so an existing key is found before any slot is allocated.
		int num2 = this.buckets[num % this.buckets.Length];
		while (num2 >= 0)
		{
			if (this.hashCodes[num2] == num && LongKeyMap<T0>.KeysEqual(this.keys[num2], key))
			{
				if (throwOnDuplicate)
				{
					// Add passes true, so a key that is already present makes Add throw instead of
					// overwriting.
					throw new System.InvalidOperationException(StringTable.cgza(1247036374));
				}
				// The indexer setter reaches this branch and replaces the value in place; the slot
				// and its chain position stay unchanged.
				this.values[num2] = value;
				this.version++;
				return;
			}
			else
			{
				num2 = this.next[num2];
			}
		}
		int num3;
		// Freed slots are reused before new ones, most recently freed first, by popping the head
		// of the free list.
		if (this.freeCount > 0)
		{
			num3 = this.freeList;
			this.freeList = this.next[num3];
			this.freeCount--;
		}
		else
		{
			// Resize is only reached when the free list is empty, so every slot below used is
			// live.
			if (this.used == this.hashCodes.Length)
			{
				Resize();
			}
			num3 = this.used;
			this.used++;
		}
		int num4 = num % this.buckets.Length;
		this.hashCodes[num3] = num;
		// The new slot is pushed onto the front of its bucket's chain.
		this.next[num3] = this.buckets[num4];
		this.keys[num3] = key;
		this.values[num3] = value;
		this.buckets[num4] = num3;
		this.version++;
	}

	/// <summary>
	/// Resizes hash table.
	/// </summary>
	private void Resize()
	{
		// Because no free slots exist when this runs, every slot below used is rehashed; slot
		// indices are kept, so keys and values stay where they are and only the chains are
		// rebuilt.
		int num = MathUtil.adyf(this.used * 2);
		int[] array = new int[num];
		LongKeyMap<T0>.InitializeBuckets(array);
		int[] array2 = new int[num];
		System.Array.Copy(this.hashCodes, 0, array2, 0, this.used);
		int[] array3 = new int[num];
		long[] array4 = new long[num];
		System.Array.Copy(this.keys, 0, array4, 0, this.used);
		this.keys = array4;
		// Grows the values list to the new length with default entries to match the other arrays.
		for (int i = this.used; i < num; i++)
		{
			this.values.Add(default(T0));
		}
		for (int j = 0; j < this.used; j++)
		{
			// Bucket choice depends on the array length, so every entry is rechained; for example,
			// a hash of 10 moves from bucket 3 of 7 to bucket 10 of 17.
			int num2 = array2[j] % num;
			array3[j] = array[num2];
			array[num2] = j;
		}
		this.buckets = array;
		this.hashCodes = array2;
		this.next = array3;
	}

	/// <summary>
	/// Removes the entry with a specified key from dictionary. 
	/// </summary>
	/// <param name="key">Key.</param>
	/// <returns>True if value was found and removed, otherwise false.</returns>
	public bool Remove(long key)
	{
		if (this.buckets != null)
		{
			int num = LongKeyMap<T0>.GetKeyHash(key);
			int num2 = num % this.buckets.Length;
			int num3 = -1;
			int num4 = this.buckets[num2];
			while (num4 >= 0)
			{
				if (this.hashCodes[num4] == num && LongKeyMap<T0>.KeysEqual(this.keys[num4], key))
				{
					// No previous node means the match heads its chain, so the bucket itself is
					// pointed past it.
					if (num3 < 0)
					{
						this.buckets[num2] = this.next[num4];
					}
					else
					{
						this.next[num3] = this.next[num4];
					}
					// Setting the hash to -1 keeps FindEntry from matching this slot, since real
					// hashes are never negative, and makes enumeration skip it.
					this.hashCodes[num4] = -1;
					this.next[num4] = this.freeList;
					this.keys[num4] = this.emptyKey;
					this.values[num4] = this.emptyValue;
					this.freeList = num4;
					this.freeCount++;
					this.version++;
					return true;
				}
				else
				{
					num3 = num4;
					num4 = this.next[num4];
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Computes a hash code for a given key.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <returns>Hash code.</returns>
	private static int GetKeyHash(long key)
	{
		// Clearing the sign bit keeps every hash non-negative, which the modulo indexing and the
		// -1 free marker both rely on.
		return StringHasher.erkh(key) & 2147483647;
	}
	
	/// <summary>
	/// Compares two keys for equality.
	/// </summary>
	/// <param name="target">First key.</param>
	/// <param name="source">Second key.</param>
	/// <returns>True if keys are equal, otherwise false.</returns>
	private static bool KeysEqual(long target, long source)
	{
		return target == source;
	}

	/// <summary>
	/// Compares two value for equality.
	/// </summary>
	/// <param name="target">First key.</param>
	/// <param name="source">Second key.</param>
	/// <returns>True if value are equal, otherwise false.</returns>
	private static bool ValuesEqual(T0 target, T0 source)
	{
		// A null stored value matches only a null argument; otherwise the stored value's Equals
		// decides.
		if (target == null)
		{
			return source == null;
		}
		return target.Equals(source);
	}
	
	/// <summary>
	/// 判断target值是否为null
	/// </summary>
	/// <param name="target">1.</param>
	/// <returns>如果target为null，则返回true,否则返回false.</returns>
	public static bool IsNull(T0 target)
	{
		return target == null;
	}

	/// <summary>
	/// 获取键值存储的个数
	/// </summary>
	/// <returns>键值存储的个数.</returns>
	public int Count()
	{
		// Free slots still count in used; for example, 5 slots used with 2 freed gives 3 entries.
		return this.used - this.freeCount;
	}

	/// <summary>
	/// 获取Value键值的IEnumerable枚举器
	/// </summary>
	public System.Collections.Generic.IEnumerable<T0> Values()
	{
		// The collection is created once and cached; each enumeration makes its own cursor, so
		// sharing it is harmless.
		if (this.valueCollection == null)
		{
			this.valueCollection = new LongKeyMap<T0>.ValueCollection2(this);
		}
		return this.valueCollection;
	}

	/// <summary>
	/// 获取或设置键关联值
	/// </summary>
	/// <param name="key">Key.</param>
	/// <returns>Value.</returns>
	public T0 this[long key]
	{
		get
		{
			int num = this.FindEntry(key);
			if (num < 0)
			{
				// A missing key returns null, the same as a key stored with a null value; use
				// ContainsKey to tell them apart.
				return default(T0);
			}
			return this.values[num];
		}
		set
		{
			// Unlike Add, the setter adds a missing key and overwrites an existing one without
			// throwing.
			this.Insert(key, value, false);
		}
	}

	/// <summary>
	/// 枚举器
	/// </summary>
	public sealed class EntryCursor
	{
		private readonly LongKeyMap<T0> map;
		private readonly int version;
		private int index;

		internal EntryCursor(LongKeyMap<T0> dictionary)
		{
			this.map = dictionary;
			// The version is captured here; any later mutation of the map makes MoveNext and Reset
			// throw.
			this.version = dictionary.version;
			this.index = -1;
		}

		public bool MoveNext()
		{
			this.CheckVersion();
			// Advances past free slots until a live one is found or used is reached.
			while (++this.index < this.map.used)
			{
				if (this.map.hashCodes[this.index] >= 0)
				{
					return true;
				}
			}
			// Returning to -1 after the end makes CurrentKey and CurrentValue throw until the
			// cursor moves again.
			this.index = -1;
			return false;
		}

		public void Reset()
		{
			this.CheckVersion();
			this.index = -1;
		}

		private void CheckVersion()
		{
			if (this.version != this.map.version)
			{
				throw new System.InvalidOperationException(StringTable.cgza(1247038589));
			}
		}

		private void CheckCurrent()
		{
			if (this.index == -1)
			{
				throw new System.InvalidOperationException(StringTable.cgza(1247038517));
			}
		}

		[ZenbeMex.XAttr.xyy]
		public long CurrentKey()
		{
			// This checks only the position, not the version, so it can read a slot changed after
			// the last MoveNext.
			this.CheckCurrent();
			return this.map.keys[this.index];
		}

		[ZenbeMex.XAttr.xyy]
		public T0 CurrentValue()
		{
			this.CheckCurrent();
			return this.map.values[this.index];
		}
	}

	/// <summary>
	/// 键值的IEnumerable枚举器
	/// </summary>
	private sealed class ValueCollection2 : System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly LongKeyMap<T0> map;

		internal ValueCollection2(LongKeyMap<T0> dictionary)
		{
			this.map = dictionary;
		}

		System.Collections.Generic.IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
		{
			// Each call makes a new enumerator over a fresh cursor, so separate enumerations keep
			// separate positions.
			return new LongKeyMap<T0>.ValueCollection2.ValueEnumerator(this.map);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new LongKeyMap<T0>.ValueCollection2.ValueEnumerator(this.map);
		}

		/// <summary>
		/// 枚举器
		/// </summary>
		internal sealed class ValueEnumerator : System.Collections.Generic.IEnumerator<T0>, System.IDisposable, System.Collections.IEnumerator
		{
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private readonly LongKeyMap<T0>.EntryCursor cursor;

			internal ValueEnumerator(LongKeyMap<T0> dictionary)
			{
				this.cursor = dictionary.GetCursor();
			}

			/// <summary>
			/// Throws through the cursor's version check if the map was changed after this
			/// enumerator was created.
			/// </summary>
			bool System.Collections.IEnumerator.MoveNext()
			{
				return this.cursor.MoveNext();
			}

			void System.Collections.IEnumerator.Reset()
			{
				this.cursor.Reset();
			}

			void System.IDisposable.Dispose()
			{
			}

			public T0 CurrentValue()
			{
				return this.cursor.CurrentValue();
			}

			T0 System.Collections.Generic.IEnumerator<T0>.Current
			{
				[ZenbeMex.XAttr.xyy]
				get
				{
					// Before the first MoveNext or after the last one, this throws because the
					// cursor's index is -1.
					return this.CurrentValue();
				}
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return this.CurrentValue();
				}
			}
		}
	}
}
