/*
 * A FIFO queue where each key waits at most once: enqueuing a waiting key replaces its value but
 * keeps its place in line. The dictionary maps keys to slot indices in SlotQueue, a linked list
 * stored in a List whose entries pair a link index with an item. Dequeued slots are chained into a
 * free list and reused. TryDequeue removes the key each time an item leaves, which keeps indices
 * in step with the queue.
 */
using System.Collections.Generic;
internal sealed class KeyedFifoQueue<TKey, TValue> {
	private readonly SlotQueue<KeyValuePair<TKey, TValue>> queue;
	private readonly Dictionary<TKey, int> indices;
	internal KeyedFifoQueue() {
		this.queue = new SlotQueue<KeyValuePair<TKey, TValue>>();
		this.indices = new Dictionary<TKey, int>();
	}

	internal KeyedFifoQueue(int capacity) {
		this.queue = new SlotQueue<KeyValuePair<TKey, TValue>>(capacity);
		this.indices = new Dictionary<TKey, int>(capacity);
	}

	internal void Enqueue(TKey key, TValue value) {
		int index;

		if (!this.queue.IsEmpty && this.indices.TryGetValue(key, out index))
		{
			this.queue.SetValue(index, new KeyValuePair<TKey, TValue>(key, value));
			return;
		}

		index = this.queue.Allocate(new KeyValuePair<TKey, TValue>(key, value));
		this.indices.Add(key, index);
	}

	internal bool TryDequeue(out KeyValuePair<TKey, TValue> item)
	{
		bool result = this.queue.Dequeue(out item);
		if (result)
		{
			this.indices.Remove(item.Key);
		}

		return result;
	}

	/// <summary>
	/// Moves up to count items into destination from startAt and returns how many were moved, which
	/// is fewer if the queue runs dry.
	/// </summary>
	internal int DequeueRange(KeyValuePair<TKey, TValue>[] destination, int startAt, int count)
	{
		int i = 0;

		int j = startAt;
		for (; i < count; i++)
		{

			if (!this.TryDequeue(out var item))
			{
				break;
			}
			destination[j] = item;
			j++;
		}

		return i;
	}

	/// <summary>
	/// Keys and queued items correspond one to one, so the key count is the queue length.
	/// </summary>
	internal int Count()
	{
		return this.indices.Count;
	}

	/// <summary>
	/// An entry's Key links to the next queued slot, or to the next free slot once freed, and -1
	/// ends either chain.
	/// </summary>
	private sealed class SlotQueue<TItem> {
		private readonly List<KeyValuePair<int, TItem>> entries;
		private int head = -1;
		private int tail = -1;
		private int freeHead = -1;
		internal SlotQueue() {
			this.entries = new List<KeyValuePair<int, TItem>>();
		}

		internal SlotQueue(int capacity) {
			this.entries = new List<KeyValuePair<int, TItem>>(capacity);
		}

		internal int Allocate(TItem item)
		{
			int index;
			if (this.freeHead != -1)
			{
				index = this.freeHead;
				this.freeHead = this.entries[this.freeHead].Key;
				this.entries[index] = new KeyValuePair<int, TItem>(-1, item);
			}
			else
			{
				index = this.entries.Count;
				this.entries.Add(new KeyValuePair<int, TItem>(-1, item));
			}

			if (this.head == -1)
			{
				this.head = index;
			}
			else
			{
				// KeyValuePair is immutable, so the old tail is rewritten whole to point at the
				// new slot.
				this.entries[this.tail] = new KeyValuePair<int, TItem>(index, this.entries[this.tail].Value);
			}

			this.tail = index;
			return index;
		}

		internal bool Dequeue(out TItem item)
		{
			if (this.head == -1)
			{
				item = default (TItem);
				return false;
			}

			item = this.entries[this.head].Value;
			int index = this.entries[this.head].Key;
			// Clearing the value drops its reference and pushes the slot onto the free chain. For
			// example, with queue 0→1 a dequeue returns slot 0, sets freeHead to 0 and head to 1.
			this.entries[this.head] = new KeyValuePair<int, TItem>(this.freeHead, default (TItem));
			this.freeHead = this.head;
			this.head = index;
			// Resetting tail makes the next Allocate set head rather than link from a freed slot.
			if (this.head == -1)
			{
				this.tail = -1;
			}

			return true;
		}

		internal void SetValue(int index, TItem value)
		{
			this.entries[index] = new KeyValuePair<int, TItem>(this.entries[index].Key, value);
		}

		internal bool IsEmpty { get {return this.head == -1;} }
	}
}
