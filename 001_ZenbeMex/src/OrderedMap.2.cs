using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Implements FIFO queue of unique key-value pairs with fast access not only to top item, but to arbitrary item by key as well.
/// </summary>
/// <typeparam name="T0">Type of keys in key-value pairs.</typeparam>
/// <typeparam name="T1">Type of values in key-value pairs.</typeparam>
internal sealed class OrderedMap<T0, T1>
{
    private readonly SlotList<KeyValuePair<T0, T1>> mQueueWithHoles;
    private readonly Dictionary<T0, int> mIndexMap;

    /// <summary>
    /// Creates an empty <see cref="OrderedMap{T0, T1}"/>.
    /// </summary>
    internal OrderedMap()
    {
        mQueueWithHoles = new SlotList<KeyValuePair<T0, T1>>();
        mIndexMap = new Dictionary<T0, int>();
    }

    /// <summary>
    /// Creates an empty <see cref="OrderedMap{T0, T1}"/> that contains specified number of empty slots at once.
    /// </summary>
    /// <param name="capacity">The number of empty slots to allocate.</param>
    internal OrderedMap(int capacity)
    {
        mQueueWithHoles = new SlotList<KeyValuePair<T0, T1>>(capacity);
        mIndexMap = new Dictionary<T0, int>(capacity);
    }

    /// <summary>
    /// Sets <paramref name="value"/> by the <paramref name="key"/> into this <see cref="OrderedMap{T0, T1}"/>.
    /// If <paramref name="key"/> already exists in this <see cref="OrderedMap{T0, T1}"/>,
    /// the <paramref name="value"/> sets by that <paramref name="key"/>.
    /// </summary>
    /// <param name="key">The key of the element to set.</param>
    /// <param name="value">The value of the element to set.</param>
    internal void Add(T0 key, T1 value)
    {
        int index;
        // If the queue is empty, the index map is empty too, because every dequeue removes its
        // key. The lookup is skipped then.
        if (mQueueWithHoles.IsEmpty == false && mIndexMap.TryGetValue(key, out index))
        {
            // Updating an existing key keeps its slot, so the item keeps its place in the queue
            // instead of moving to the tail.
            mQueueWithHoles.SetValue(index, new KeyValuePair<T0, T1>(key, value));
        }
        else
        {
            // A slot index can be reused after a dequeue. The map must always hold the current
            // slot for each live key.
            index = mQueueWithHoles.Insert(new KeyValuePair<T0, T1>(key, value));
            mIndexMap.Add(key, index);
        }
    }

    /// <summary>
    /// Removes and returns the first enqueued item from this <see cref="OrderedMap{T0, T1}"/>
    /// if this <see cref="OrderedMap{T0, T1}"/> is not empty.
    /// </summary>
    /// <param name="keyValuePair">The first enqueued item if the method returns <c>true</c>, otherwise <c>null</c>.</param>
    /// <returns><c>True</c> if <paramref name="keyValuePair"/> contains an existed first enqueued item of this <see cref="OrderedMap{T0, T1}"/>,
    /// otherwise <c>false</c>.</returns>
    internal bool RemoveFirst([MaybeNullWhen(false)] out KeyValuePair<T0, T1> keyValuePair)
    {
        // The key is removed from the index map only after a successful dequeue, which keeps the
        // two structures in step.
        bool dequeued = mQueueWithHoles.RemoveHead(out keyValuePair);

        if (dequeued)
            mIndexMap.Remove(keyValuePair.Key);

        return dequeued;
    }

    /// <summary>
    /// Tries to remove and return the count of items from this <see cref="OrderedMap{T0, T1}"/>.
    /// </summary>
    /// <param name="buffer">The buffer in which to returns items.</param>
    /// <param name="offset">The start index of the <paramref name="buffer"/> to copy items at.</param>
    /// <param name="count">The maximum count of items to remove.</param>
    /// <returns>The count of removed items.</returns>
    internal int DrainTo(KeyValuePair<T0, T1>[] buffer, int offset, int count)
    {
        // The buffer must have room for count items from offset. Fewer items are copied when the
        // queue runs out, and the return value says how many.
        int index = 0;
        int bufferIndex = offset;

        for (; index < count; index++)
        {
            KeyValuePair<T0, T1> keyValuePair;
            if (RemoveFirst(out keyValuePair) == false)
                break;

            buffer[bufferIndex] = keyValuePair;
            bufferIndex++;
        }

        return index;
    }

    /// <summary>
    /// Gets the count of the elements in the <see cref="OrderedMap{T0, T1}"/>.
    /// </summary>
    /// <returns>The count of the elements in the <see cref="OrderedMap{T0, T1}"/>.</returns>
    internal int GetSize()
    {
        // The map counts only live keys. Freed slots still held in the slot list are not counted.
        return mIndexMap.Count;
    }

    /// <summary>
    /// Implements limited-capacity queue that can store nulls instead of values until queue is complete cleared.
    /// </summary>
    /// <typeparam name="T2">Type of <see cref="SlotList{T2}"/> items.</typeparam>
    private sealed class SlotList<T2>
    {
        /// <summary>
        /// Each entry's Key is a link. For a queued item it is the next item's slot, for a free
        /// slot it is the next free slot, and -1 ends either chain.
        /// </summary>
        private readonly List<KeyValuePair<int, T2>> mList;
        private int mHeadIndex = -1;
        private int mTailIndex = -1;
        /// <summary>
        /// Head of the chain of freed slots, reused before the list is grown.
        /// </summary>
        private int mEmptyIndex = -1;

        /// <summary>
        /// Creates an empty <see cref="SlotList{T2}"/>.
        /// </summary>
        internal SlotList()
        {
            mList = new List<KeyValuePair<int, T2>>();
        }

        /// <summary>
        /// Creates an empty <see cref="SlotList{T2}"/> that contains specified number of empty slots at once.
        /// </summary>
        /// <param name="capacity">The number of empty slots to allocate.</param>
        internal SlotList(int capacity)
        {
            // Capacity only preallocates space. The list still grows past it.
            mList = new List<KeyValuePair<int, T2>>(capacity);
        }

        /// <summary>
        /// Enqueues value <paramref name="value"/> into this <see cref="SlotList{T2}"/>.
        /// </summary>
        /// <param name="value">The value of item to enqueue.</param>
        /// <returns>The enqueued item index.</returns>
        internal int Insert(T2 value)
        {
            int index;
            if (mEmptyIndex != -1)
            {
                index = mEmptyIndex;
                // Pops the free-slot chain by taking the next free index stored in this slot's
                // Key.
                mEmptyIndex = mList[mEmptyIndex].Key;
                mList[index] = new KeyValuePair<int, T2>(-1, value);
            }
            else
            {
                index = mList.Count;
                mList.Add(new KeyValuePair<int, T2>(-1, value));
            }
            if (mHeadIndex == -1)
            {
                mHeadIndex = index;
            }
            else
            {
                // Links the old tail to the new slot, and the value there stays the same.
                mList[mTailIndex] = new KeyValuePair<int, T2>(index, mList[mTailIndex].Value);
            }
            mTailIndex = index;

            return index;
        }

        /// <summary>
        /// Removes and returns the first enqueued item from this <see cref="SlotList{T2}"/>
        /// if this <see cref="SlotList{T2}"/> is not empty.
        /// </summary>
        /// <param name="value">The first enqueued item if the method returns <c>true</c>, otherwise <c>null</c>.</param>
        /// <returns><c>True</c> if <paramref name="value"/> contains an existed first enqueued item of this <see cref="SlotList{T2}"/>,
        /// otherwise <c>false</c>.</returns>
        internal bool RemoveHead([MaybeNullWhen(false)] out T2 value)
        {
            if (mHeadIndex == -1)
            {
                value = default(T2);
                return false;
            }
            value = mList[mHeadIndex].Value;
            int nextHeadIndex = mList[mHeadIndex].Key;
            // The value is cleared to default so the slot no longer holds a reference, and the
            // slot is pushed onto the free chain.
            mList[mHeadIndex] = new KeyValuePair<int, T2>(mEmptyIndex, default(T2));
            mEmptyIndex = mHeadIndex;
            mHeadIndex = nextHeadIndex;
            // An empty queue has both head and tail at -1. Insert relies on this to start a new
            // chain.
            if (mHeadIndex == -1)
               mTailIndex = -1;

            return true;
        }

        internal void SetValue(int index, T2 value)
        {
            mList[index] = new KeyValuePair<int, T2>(mList[index].Key, value);
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="SlotList{T2}"/> is empty.
        /// Returns <c>true</c> if the <see cref="SlotList{T2}"/> is empty, otherwise <c>false</c>.
        /// </summary>
        internal bool IsEmpty
        {
            get { return mHeadIndex == -1; }
        }
    }
}
