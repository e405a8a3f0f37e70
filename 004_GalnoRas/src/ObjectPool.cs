/*
 * Pools disposable objects in a queue prefilled with count factory-made items. Rent dequeues under
 * the lock or, when the queue is empty, builds a new item outside it, and Return enqueues with no
 * size cap. Dispose disposes only queued items and clears the fields, so the pool cannot be used
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ObjectPool<T> : IDisposable where T : IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Func<ObjectPool<T>, T> factory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Queue<T> items = new Queue<T>();
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private object syncRoot = new object();

  public ObjectPool(int count, Func<ObjectPool<T>, T> factory)
  {
    this.factory = factory;
    for (int index = 0; index < count; ++index)
      this.items.Enqueue(factory(this));
  }

  public int Available() => this.items.Count;

  public void Dispose()
  {
    foreach (T item in this.items)
      item.Dispose();
    this.items = null;
    this.factory = null;
    this.syncRoot = null;
  }

  public T Rent()
  {
    lock (this.syncRoot)
    {
      if (this.items.Count > 0)
        return this.items.Dequeue();
    }
    return this.factory(this);
  }

  public void Return(T item)
  {
    lock (this.syncRoot)
    {
      this.items.Enqueue(item);
    }
  }
}
