using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a collection of key/value pairs that are organized based on the hash
/// code of the key.
/// </summary>
internal sealed partial class OrderedStringMap
{
    /// <summary>
    /// mHashes holds the first slot of each bucket, with -1 meaning empty. mNexts chains slots
    /// within a bucket, and for freed slots it chains the free list instead.
    /// </summary>
    private int[] mHashes;
    private int[] mKeyHashCodes;
    private int[] mNexts;
    private List<string> mKeys;
    private List<string> mValues;
    private int mCount;
    /// <summary>
    /// Bumped by every add, overwrite, removal and non-empty Clear. EntryCursor records its value
    /// when it is created.
    /// </summary>
    private int mModCount;
    private int mFree;
    private int mFreeCount;
    private bool mCaseInsensitive;
    private ValueCollection2 mValueCollection;
    private KeyCollection mKeyCollection;

    /// <summary>
    /// Constructs a new, empty hashtable.
    /// </summary>
    public OrderedStringMap()
        : this(0)
    {
    }

    /// <summary>
    /// Constructs a new, empty hashtable with the specified initial
    /// capacity.
    /// </summary>
    /// <param name="initialCapacity">the initial capacity of the hashtable.</param>
    public OrderedStringMap(int initialCapacity)
    {
        ArgumentGuard.CheckNotNegative(initialCapacity, "initialCapacity");
        if (initialCapacity > 0)
            this.Setup(initialCapacity);
    }

    /// <summary>
    /// Constructs a new hashtable with the same mappings as the given
    /// Hashtable.
    /// </summary>
    /// <param name="other">Construct from this instance.</param>
    public OrderedStringMap(OrderedStringMap other)
        : this(other != null ? other.Count() : 0)
    {
        ArgumentGuard.CheckNotNull(other, "other");
        // Keys that were unique under the source map's comparison can collide under this map's
        // comparison. For example, "A" and "a" copied into a case-insensitive map make Add throw
        // InvalidOperationException.
        EntryCursor it = other.GetEntryCursor();
        while (it.MoveNext())
        {
            this.Add(it.GetKey(), it.GetValue());
        }
    }

    /// <summary>
    /// Constructs a new, empty hashtable.
    /// </summary>
    /// <param name="caseSensitive">If <c>true</c> inserted keys are compared using case sensitive comparison, otherwise keys are compared using case insensitive comparison.</param>
    public OrderedStringMap(bool caseSensitive)
        : this()
    {
        // Set after the chained constructor but before any insert. Hashing and equality both
        // depend on it, so changing it once keys exist would strand them in the wrong buckets.
        mCaseInsensitive = !caseSensitive;
    }
    /// <summary>
    /// Constructs a new, empty hashtable with the specified initial
    /// capacity.
    /// </summary>
    /// <param name="initialCapacity">the initial capacity of the hashtable.</param>
    /// <param name="caseSensitive">If <c>true</c> inserted keys are compared using case sensitive comparison, otherwise keys are compared using case insensitive comparison.</param>
    public OrderedStringMap(int initialCapacity, bool caseSensitive)
        : this(initialCapacity)
    {
        mCaseInsensitive = !caseSensitive;
    }

    /// <summary>
    /// Constructs a new hashtable with the same mappings as the given
    /// Hashtable.
    /// </summary>
    /// <param name="other">Construct from this instance.</param>
    /// <param name="caseSensitive">If <c>true</c> inserted keys are compared using case sensitive comparison, otherwise keys are compared using case insensitive comparison.</param>
    public OrderedStringMap(OrderedStringMap other, bool caseSensitive)
        : this(other != null ? other.Count() : 0, caseSensitive)
    {
        ArgumentGuard.CheckNotNull(other, "other");
        EntryCursor it = other.GetEntryCursor();
        while (it.MoveNext())
        {
            this.Add(it.GetKey(), it.GetValue());
        }
    }

    /// <summary>
    /// Inserts a key / value association into this hashtable.
    /// </summary>
    /// <param name="key">The key associated with the <i>value</i> being inserted.</param>
    /// <param name="value">The value being inserted.</param>
    /// <exception cref="ArgumentNullException"><i>key</i> is a null reference.</exception>
    /// <exception cref="InvalidOperationException"><i>key</i> already exists.</exception>
    public void Add(string key, string value)
    {
        this.Insert(key, value, true);
    }
    /// <summary>
    /// Ensures this Hashtable is empty.  It does not resize.
    /// </summary>
    public void Clear()
    {
        // When mCount is 0, nothing has been allocated or changed, so mModCount is left as it is.
        if (mCount == 0)
            return;
        Clear(mHashes);
        // Only the first mCount slots can hold data. The arrays keep their length, so capacity is
        // retained.
        Array.Clear(mKeyHashCodes, 0, mCount);
        Array.Clear(mNexts, 0, mCount);
        for (int i = 0; i < mCount; i++)
            mKeys[i] = null;
        for (int i = 0; i < mCount; i++)
            mValues[i] = null;
        mFree = -1;
        mCount = 0;
        mFreeCount = 0;
        mModCount++;
    }

    /// <summary>
    /// Checks if <i>key</i> exist in this Hashtable.
    /// </summary>
    /// <param name="key">The key to be checked for existance in this Hashtable.</param>
    /// <returns><c>true</c> if <i>key</i> exist in this Hashtable; otherwise, <c>false.</c>.</returns>
    /// <exception cref="ArgumentNullException"><i>key</i> is a null reference.</exception>
    public bool ContainsKey(string key)
    {
        return this.IndexOfKey(key) >= 0;
    }

    /// <summary>
    /// Checks if <i>value</i> exist in this Hashtable.
    /// </summary>
    /// <param name="value">The value to be checked for existance in this Hashtable.</param>
    /// <returns><c>true</c> if <i>value</i> exist in this Hashtable; otherwise, <c>false.</c>.</returns>
    public bool ContainsValue(string value)
    {
		for (int i = 0; i < mCount; i++)
        {
            // This is a linear scan over all slots, skipping removed ones by their -1 code. Values
            // are compared ordinally, and a null value matches a stored null.
            if (mKeyHashCodes[i] >= 0 && ValueEquals(mValues[i], value))
                return true;
        }
		return false;
    }

    /// <summary>
    /// Returns a cursor over the key/value pairs of this Hashtable.
    /// </summary>
    public EntryCursor GetEntryCursor()
    {
        // Count() excludes freed slots. For example, 5 allocated slots with 2 freed gives a count
        // of 3.
        return new EntryCursor(this);
    }

    private int IndexOfKey(string key)
    {
        CheckKey(key);
        if (mHashes != null)
        {
            int code = CodeToInteger(key);
            int index = mHashes[code % mHashes.Length];
            while (index >= 0)
            {
                if (mKeyHashCodes[index] == code && KeyEquals(mKeys[index], key))
                    return index;
                index = mNexts[index];
            }
        }
        return -1;
    }

    private void Setup(int newSize)
    {
        int best = MathUtil.IndexFromSize(newSize);
        mHashes = new int[best];
        OrderedStringMap.Clear(mHashes);
        mKeyHashCodes = new int[best];
        mNexts = new int[best];
        mKeys = new List<string>(best);
        for (int i = 0; i < best; i++)
            mKeys.Add(null);
        mValues = new List<string>(best);
        for (int i = 0; i < best; i++)
            mValues.Add(null);
        mFree = -1;
    }

    private void Insert(string key, string value, bool add)
    {
        CheckKey(key);
        if (mHashes == null)
            this.Setup(0);
        int code = CodeToInteger(key);
        int last = code % mHashes.Length;
        int index = mHashes[last];
        while (index >= 0)
        {
            // Comparing the stored code first avoids a string comparison for most non-matching
            // entries in the chain.
            if (mKeyHashCodes[index] == code && KeyEquals(mKeys[index], key))
            {
                // The key exists, must check we you can ADD it.
                if (add)
                    throw new InvalidOperationException("An element with the same key already exists.");

                mValues[index] = value;
                mModCount++;
                return;
            }
            index = mNexts[index];
        }
        int slot;
        // Allocate a slot
        if (mFreeCount > 0)
        {
            slot = mFree;
            // The next free slot is taken from mNexts, since the free list is threaded through it.
            mFree = mNexts[slot];
            mFreeCount--;
        }
        else
        {
            // New slots are appended at mCount only when no freed slot is available.
            if (mCount == mKeyHashCodes.Length)
                this.EnsureCapacity();
            slot = mCount;
            mCount++;
        }
        // The bucket is computed again because EnsureCapacity may have replaced mHashes with a
        // longer table, so the index taken before allocating can be stale.
        int hash = code % mHashes.Length;
        mKeyHashCodes[slot] = code;
        mNexts[slot] = mHashes[hash];
        mKeys[slot] = key;
        mValues[slot] = value;
        mHashes[hash] = slot;
        mModCount++;
    }

    /// <summary>
    /// Only reached when the free list is empty, so every slot below mCount is live and can be
    /// rebucketed without checking for -1 codes.
    /// </summary>
    private void EnsureCapacity()
    {
        int best = MathUtil.IndexFromSize(mCount * 2);
        int[] newHashes = new int[best];
        OrderedStringMap.Clear(newHashes);
        int[] newHashcodes = new int[best];
        Array.Copy(mKeyHashCodes, 0, newHashcodes, 0, mCount);
        // mKeys and mValues are grown rather than reallocated; because mCount equals the old
        // length here, this leaves both lists exactly best long, matching the new arrays.
        for (int i = mCount; i < best; i++)
            mKeys.Add(null);

        for (int i = mCount; i < best; i++)
            mValues.Add(null);


        int[] newNexts = new int[best];
        for (int i = 0; i < mCount; i++)
        {
            // Each chain is rebuilt by pushing onto the head of its bucket, so order within a
            // chain may change. For example, a code of 37 with best 11 goes to bucket 4.
            int hash = newHashcodes[i] % best;
            newNexts[i] = newHashes[hash];
            newHashes[hash] = i;
        }
        // Update the to follow table
        mHashes = newHashes;
        mKeyHashCodes = newHashcodes;
        mNexts = newNexts;
    }

    /// <summary>
    /// Removes the key / value association with the given key from this hashtable.
    /// </summary>
    /// <param name="key">The key associated with the value being removed.</param>
    /// <returns><c>true</c> if <i>key</i> existed in this Hashtable; otherwise, <c>false.</c>.</returns>
    /// <exception cref="ArgumentNullException"><i>key</i> is a null reference.</exception>
    public bool Remove(string key)
    {
        CheckKey(key);
        if (mHashes != null)
        {
            int code = CodeToInteger(key);
            int hash = code % mHashes.Length;
            int last = -1;
            int index = mHashes[hash];
            while (index >= 0)
            {
                if (mKeyHashCodes[index] == code && KeyEquals(mKeys[index], key))
                {
                    // Fix skip on previous element in collision change
                    if (last < 0)
                        mHashes[hash] = mNexts[index];
                    else
                        mNexts[last] = mNexts[index];
                    // Mark free as needed
                    mKeyHashCodes[index] = -1;
                    // Freed slots form a list linked through mNexts with mFree as its head, so the
                    // most recently removed slot is the first one Insert reuses.
                    mNexts[index] = mFree;
                    mKeys[index] = DeletedValue;
                    mValues[index] = DeletedValue;
                    mFree = index;
                    mFreeCount++;
                    mModCount++;
                    return true;
                }
                last = index;
                index = mNexts[index];
            }
        }
        return false;
    }

    private static void Clear(int[] items)
    {
        int end = items.Length;
        for (int i = 0; i < end; i++)
        {
            items[i] = -1;
        }
    }

    private static void CheckKey(string key)
    {
        if (key == null)
            throw new ArgumentNullException("key");
    }

    private int CodeToInteger(string key)
    {
        if (mCaseInsensitive)
            return StringHasher.GetCaseInsensitiveHashCode(key) & int.MaxValue;
        // The mask clears the sign bit, which keeps the later % operation non-negative and keeps
        // -1 free as the removed-slot marker.
        return key.GetHashCode() & int.MaxValue;
    }

    private static bool ValueEquals(string leftOperand, string rightOperand)
    {
        if (leftOperand == null)
        {
            return rightOperand == null;
        }
        return leftOperand.Equals(rightOperand, StringComparison.Ordinal);
    }

    private bool KeyEquals(string leftOperand, string rightOperand)
    {
        if (mCaseInsensitive)
            return StringHelper.CaseInsensitiveEquals(leftOperand, rightOperand);
        return leftOperand.Equals(rightOperand, StringComparison.Ordinal);
    }

    /// <summary>
    /// Special value which indicates a key was removed from Hashtable.
    /// </summary>
    private static readonly string DeletedValue = null;

    public static bool IsNullKey(string item)
    {
        return item == null;
    }

    /// <summary>
    /// Gets a value that represents the number of key / value associations within this Hashtable.
    /// </summary>
    public int Count() => mCount - mFreeCount;

    /// <summary>
    /// The key of each key/value pair.
    /// </summary>
    public IEnumerable<string> Keys()
    {
        return mKeyCollection ?? (mKeyCollection = new KeyCollection(this));
    }

    /// <summary>
    /// The value of each key/value pair.
    /// </summary>
    public IEnumerable<string> Values()
    {
        if (mValueCollection == null)
            mValueCollection = new ValueCollection2(this);
        return mValueCollection;
    }

    /// <summary>
    /// Gets the value of the pair associated with the given key.
    /// </summary>
    /// <param name="key">The key of the The Value to get or set.</param>
    /// <returns>The value of the pair associated with the given key. If the specified key is not found, attempting to get it returns null, and attempting to set it creates a new element using the specified key.</returns>
    public string this[string key]
    {
        get
        {
            int index = this.IndexOfKey(key);
            // A missing key and a key stored with a null value both return null here, so use
            // ContainsKey to tell them apart.
            if (index < 0)
                return null;
            return mValues[index];
        }
        set
        {
            // Overwrites an existing value without throwing, or adds the key if it is missing.
            // Null values are accepted.
            Insert(key, value, false);
        }
    }

    /// <summary>
    /// Provides a cursor over the key/value pairs contained in a Hashtable instance.
    /// </summary>
    public sealed partial class EntryCursor
    {
        private readonly OrderedStringMap mHastable;
        private readonly int mVersion;
        private int mNext;

        internal EntryCursor(OrderedStringMap hastable)
        {
            mHastable = hastable;
            mVersion = hastable.mModCount;
            // The cursor starts before the first slot.
            mNext = -1;
        }
    }

    private sealed partial class KeyCollection : IEnumerable<string>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly OrderedStringMap mUnderlying;

        internal KeyCollection(OrderedStringMap hastable)
        {
            mUnderlying = hastable;
        }

        internal sealed partial class KeyEnumerator : IEnumerator<string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly OrderedStringMap.EntryCursor mUnderlying;

            internal KeyEnumerator(OrderedStringMap hastable)
            {
                mUnderlying = hastable.GetEntryCursor();
            }
        }
    }

    private sealed partial class ValueCollection2 : IEnumerable<string>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly OrderedStringMap mUnderlying;

        internal ValueCollection2(OrderedStringMap hastable)
        {
            mUnderlying = hastable;
        }

        internal sealed partial class ValueEnumerator : IEnumerator<string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly OrderedStringMap.EntryCursor mUnderlying;

            internal ValueEnumerator(OrderedStringMap hastable)
            {
                mUnderlying = hastable.GetEntryCursor();
            }
        }
    }
}
