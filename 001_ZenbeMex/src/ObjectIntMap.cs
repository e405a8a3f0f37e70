using System;
using System.Collections;

/// <summary>
/// A Hashtable-like class that maps keys to integer values, using
///  chained buckets held in integer arrays. Negative indices are used
///  internally to represent an end-of-chain condition.
/// </summary>
internal sealed partial class ObjectIntMap
{
	#region Implementation

	//chained hash table.

	//the chains
	int [] _buckets ;

	//next-in-chain for each slot
	int [] _next ;

	//the hash codes of the keys stored in each slot
	int [] _item ;

	//number of slots used so far (including removed ones)
	int _count2;

	// head of the stack of free slots
	int _nextMin;

	// number of entires in the stack.
	int _nextTop;

	//the keys stored in each slot.
	private CacheKey3[] _out2in ;

	//the external values.
	private int[] _out ;

	//version number, changed whenever the table is modified
	private int _ignoredValueCount;

	private readonly CacheKey3 _noKey;
	private readonly int _noValue;

	#endregion

	#region Life

	public ObjectIntMap()
		: this(0)
	{
	}

	public ObjectIntMap(int capacity)
	{
		ArgumentGuard.CheckNotNegative(capacity, StringTable.Get(1247038791)) ;

		// A capacity of 0 leaves all arrays null. Lookups and removals then report "not found"
		// without allocating.
		if(capacity > 0)
			Initialise(capacity);
	}

	/// <summary>
	/// The capacity is taken from the other map's live entries, not its used slots. A null map
	/// gives 0 here, and the guard below then rejects it.
	/// </summary>
	public ObjectIntMap(ObjectIntMap hashMap)
		: this(hashMap != null ? hashMap.ActiveCount() : 0)
	{
		ArgumentGuard.CheckNotNull(hashMap, StringTable.Get(1247036391));

		ObjectIntMap.Enumerator2 enumerator = hashMap.GetEnumerator();

		while (enumerator.MoveNext())
			Add(enumerator.CurrentKey(), enumerator.CurrentValue()) ;
	}

	#endregion

	#region External Public Interface inc indexer

	private static readonly int NotFoundValue = GetNoValue();

	/// <summary>
	/// For adding a new key and value to the table. Generates an exception
	/// if the key is already in the table.
	/// </summary>
	public void Add(CacheKey3 key, int value)
	{
		this.IndexSet(key, value, true) ;
	}

	/// <summary>
	/// Empties the table.
	/// </summary>
	public void Clear()
	{
		// don't do anything if there's nothing there
		if(_count2 == 0)
			return ;

		// reset the chain heads
		ResetChains(_buckets);

		// and reset the stored entries to zero
		System.Array.Clear((Array)_item, 0, _count2);
		System.Array.Clear((Array)_next, 0, _count2);
		// Clearing the keys drops the references held by the slots.
		System.Array.Clear((Array)_out2in, 0, _count2);
		System.Array.Clear((Array)_out, 0, _count2);

		// The free stack is emptied together with the slot count, so no stale free slot is reused.
		_nextMin = -1; _count2 = 0; _nextTop = 0; _ignoredValueCount++;
	}

	/// <summary>
	/// Checks whether a particular key is registered in the table
	/// </summary>
	/// <param name="key">Key to be checked</param>
	/// <returns>Is the key present</returns>
	public bool ContainsKey(CacheKey3 key)
	{
		return IndexOf(key) >= 0;
	}

	/// <summary>
	/// Checks whether a value is in the table
	/// </summary>
	/// <param name="value">Value to check</param>
	/// <returns>Is the value registered in the table</returns>
	public bool ContainsValue(int value)
	{
		// traverse the array looking at any entries with a valid hash
		for (int i = 0; i < _count2; i++)
		{
			if (_item[i] >= 0 && IsSameValue(_out[i], value))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Enumerates the table for both keys and values.
	/// </summary>
	/// <returns>Enumerator over the table contents</returns>
	public Enumerator2 GetEnumerator()
	{
		return new Enumerator2(this);
	}

	/// <summary>
	/// Locates a key in the table
	/// </summary>
	/// <param name="key">Key to look up</param>
	/// <returns>Offset of position in table of key, or negative if not found</returns>
	private int IndexOf(CacheKey3 key)
	{
		if (_buckets != null)
		{
			int h = GetKeyHashCode(key);

			int i = _buckets[(h % _buckets.Length)];

			while (i >= 0)
			{
				if (_item[i] == h && IsSameKey(_out2in[i], key))
					return i;
				i = _next[i];
			}
		}

		return -1;
	}

	/// <summary>
	/// Allocates a table of the given size
	/// </summary>
	/// <param name="capacity">potential size of the table</param>
	private void Initialise(int capacity)
	{
		int potentialCapacity = MathUtil.GetPrime(capacity);

		_buckets = new int[potentialCapacity];
		ResetChains(_buckets);

		_item = new int[potentialCapacity];
		_next = new int[potentialCapacity];
		_out2in = new CacheKey3[potentialCapacity];
		_out = new int[potentialCapacity];

		_nextMin = -1;
	}

	/// <summary>
	/// For setting the value for a given key.
	/// </summary>
	/// <param name="key">key to set</param>
	/// <param name="value">value to store</param>
	/// <param name="strictInsert">whether an existing key is an error</param>
	void IndexSet(CacheKey3 key, int value, bool strictInsert)
	{
		// Storage is allocated on the first insert when the map was built with capacity 0.
		if (_buckets == null)
			Initialise(0);

		int keyHashCode = GetKeyHashCode(key);

		int item = _buckets[keyHashCode % _buckets.Length];

		while (item >= 0)
		{
			if (_item[item] == keyHashCode && IsSameKey(_out2in[item], key))
			{
				if (strictInsert)
					throw new System.InvalidOperationException(StringTable.Get(1247036374));
				_out[item] = value;
				// Replacing a value also changes the version, so enumerators created earlier see
				// the table as modified.
				_ignoredValueCount++;
				return;
			}

			item = _next[item];
		}

		int currentItem;

		if (_nextTop > 0)
		{
			// Freed slots are reused before any new slot is taken, so Grow runs only when no slot
			// is free.
			currentItem = _nextMin;
			_nextMin = _next[currentItem];
			--_nextTop;
		}
		else
		{
			if (_count2 == _item.Length)
				Grow();

			currentItem = _count2++;
		}

		// The bucket is computed again because Grow may have changed _buckets.Length since the
		// search above.
		int bucket = keyHashCode % _buckets.Length;

		_item[currentItem] = keyHashCode;
		_next[currentItem] = _buckets[bucket];
		_out2in[currentItem] = key;
		_out[currentItem] = value;
		_buckets[bucket] = currentItem;

		_ignoredValueCount++;
	}

	/// <summary>
	/// Increase the table size 1 step in the size sequence.
	/// </summary>
	void Grow()
	{
		// The new size comes from twice the number of slots used so far.
		int penultimateCapacity = MathUtil.GetPrime(_count2 * 2);

		int [] newBuckets = new int [penultimateCapacity];
		ResetChains(newBuckets);

		int [] newItem = new int [penultimateCapacity];
		System.Array.Copy(_item,0,newItem,0,_count2) ;

		int [] newNext = new int [penultimateCapacity];

		CacheKey3 [] newOut2In = new CacheKey3 [penultimateCapacity] ;
		System.Array.Copy(_out2in,0,newOut2In,0,_count2) ;
		_out2in = newOut2In ;

		int [] newOut = new int [penultimateCapacity] ;
		System.Array.Copy(_out,0,newOut,0,_count2) ;
		_out = newOut ;

		// Grow is reached only when the free stack is empty, so every slot below _count2 is live
		// and can be relinked. The stored hashes are reused, and the keys are not hashed again.
		for (int currentItem = 0; currentItem < _count2; currentItem++)
		{
			int bucket = newItem[currentItem]  %  penultimateCapacity;
			newNext[currentItem] = newBuckets[bucket];
			newBuckets[bucket] = currentItem;
	   }
		_buckets = newBuckets ;
		_item = newItem ;
		_next = newNext ;
	}

	/// <summary>
	/// For removing a key and its value from the table.
	/// </summary>
	public bool Remove(CacheKey3 key)
	{
		if (_buckets != null)
		{
			int keyHashCode = GetKeyHashCode(key);

			int bucket = keyHashCode % _buckets.Length;
			int prevItem = -1;

			int item = _buckets[bucket];

			while (item >= 0)
			{
				if (_item[item] == keyHashCode && IsSameKey(_out2in[item], key))
				{
					// With no previous item, the bucket head itself must be moved past the removed
					// slot.
					if (prevItem < 0)
					{
						// we're the first item in the chain.
						_buckets[bucket] = _next[item];
					}
					else
					{
						_next[prevItem] = _next[item];
					}

					// A hash of -1 marks the slot as removed. Live hashes are never negative, so
					// ContainsValue skips these slots.
					_item[item] = -1;
					// The freed slot is pushed onto the free stack, which is linked through _next
					// with _nextMin as its head.
					_next[item] = _nextMin;
					_out2in[item] = _noKey;
					_out[item] = _noValue;

					_nextMin = item;
					++_nextTop;
					_ignoredValueCount++;

					return true;
				}

				prevItem = item;
				item = _next[item];
			}
		}

		return false;
	}

	#endregion

	#region Helper functions

	/// <summary>
	/// converts an external key into the integer form used internally by the hash table
	/// </summary>
	/// <param name="key">external key</param>
	/// <returns>internal key value</returns>
	static int GetKeyHashCode(CacheKey3 key)
	{
		// Clearing the sign bit keeps every stored hash non-negative, so the modulo always gives a
		// valid bucket index and -1 stays free to mark a removed slot. For example, a hash of -5
		// becomes 2147483643.
		return key.GetHashCode() & int.MaxValue;
	}

	/// <summary>
	/// For testing whether two keys are the same.
	/// </summary>
	/// <param name="lhs">first object to test</param>
	/// <param name="rhs">second object to test</param>
	/// <returns>Is the same object in both cases</returns>
	static bool IsSameKey(CacheKey3 lhs, CacheKey3 rhs)
	{
		return lhs == rhs;
	}

	static bool IsSameValue(int lhs, int rhs)
	{
		return lhs == rhs;
	}

	/// <summary>
	/// Initalises chains so that they're empty.
	/// </summary>
	/// <param name="chain">chain heads to reset</param>
	static void ResetChains(int[] chain)
	{
		for (int i = 0, length = chain.Length; i < length; i++)
			chain[i] = -1;
	}

	/// <summary>
	/// The value returned for a key that is not in the table.
	/// </summary>
	static int GetNoValue()
	{
		return int.MinValue;
	}

	public static bool IsNotFound(int value)
	{
		return IsSameValue(value, NotFoundValue) ;
	}

	#endregion

	#region External properties

	/// <summary>
	/// The number of entries in the table
	/// </summary>
	public int ActiveCount() {return _count2 - _nextTop;}


	/// <summary>
	/// Indexer for the value. If there is no corresponding value, returns
	/// the value representing "not found".
	/// </summary>
	
	[System.Runtime.CompilerServices.IndexerName("fkfm")]
	public int this[CacheKey3 key]
	{
		get
		{
			int position = IndexOf(key);

			// A missing key reads as int.MinValue, so a stored int.MinValue looks the same as a
			// missing key to callers using IsNotFound.
			return position >= 0 ? _out[position] : NotFoundValue;
		}
		set
		{
			IndexSet(key, value, false);
		}
	}

	#endregion

	#region Enumerator

	/// <summary>
	/// Enumerates the entries of the table.
	/// </summary>
	public sealed partial class Enumerator2
	{
		private readonly ObjectIntMap _hashTable;
		private readonly int _version;
		private int _index;

		/// <summary>
		/// Internal constructor called from the table
		/// </summary>
		/// <param name="hashTable">table being enumerated</param>
		internal Enumerator2(ObjectIntMap hashTable)
		{
			_hashTable = hashTable;
			// This is a snapshot of the version, so changes made later can be compared against it.
			_version = hashTable._ignoredValueCount;
			_index = -1;
		}

		
	}
	#endregion
}
