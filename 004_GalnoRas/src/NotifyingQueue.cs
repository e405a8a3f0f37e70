/*
 * A FIFO queue that raises an event after each enqueue. A lock guards the queue, while adding or
 * removing a handler swaps the delegate with a compare-exchange retry loop. Handlers run on the
 * enqueuing thread after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class NotifyingQueue<T0> where T0 : class
{
	private Action itemAdded;

	private readonly object syncRoot = new object();

	private readonly Queue<T0> queue = new Queue<T0>();

	public void AddHandler(Action handler)
	{
		Action action = itemAdded;
		Action comparand;
		do
		{
			comparand = action;
			Action value = (Action)Delegate.Combine(comparand, handler);
			// Retries when another thread changed the delegate between the read and the swap.
			action = Interlocked.CompareExchange(ref itemAdded, value, comparand);
		}
		while (action != comparand);
	}

	public void RemoveHandler(Action handler)
	{
		Action action = itemAdded;
		Action comparand;
		do
		{
			comparand = action;
			Action value = (Action)Delegate.Remove(comparand, handler);
			action = Interlocked.CompareExchange(ref itemAdded, value, comparand);
		}
		while (action != comparand);
	}

	public void Enqueue(T0 item)
	{
		lock (syncRoot)
		{
			queue.Enqueue(item);
		}
		OnItemAdded();
	}

	public T0 Take()
	{
		lock (syncRoot)
		{
			// Returns null instead of throwing when the queue is empty.
			return (queue.Count <= 0) ? ((T0)null) : queue.Dequeue();
		}
	}

	public T0[] DrainAll()
	{
		lock (syncRoot)
		{
			// Takes all items in FIFO order under one lock; an empty queue gives an empty array.
			T0[] array = new T0[queue.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = queue.Dequeue();
			}
			return array;
		}
	}

	private void OnItemAdded()
	{
		itemAdded?.Invoke();
	}
}
