/*
 * Holds items keyed by integer in sorted key order under a capacity that defaults to int.MaxValue,
 * and hands them to a pending queue on Drain. Handle ids come from a per-instance counter, but
 * every pool takes one static lock to create them. SetLifetime must run before ReleaseLifetime,
 * CanExtend, IsExpired, HasPendingWork or Shutdown, since those use the lifetime without a null
 * check. Errors are passed on to the runner given at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
internal abstract class BoundedPool<T0> where T0 : class {
   internal BoundedPool(int capacity, PipelineRunner<T0> runner) : this(runner) {
      this.capacity = capacity;
   }

   internal BoundedPool(PipelineRunner<T0> runner) {
      items = new SortedDictionary<int, T0>();
      this.runner = runner;
   }

   public abstract void Process(GridPoint point, T0 item, string name, object state);

   protected int GetCapacity() {
      return capacity;
   }

   internal NextStage<T0> GetReleaser() {
      return nextStage;
   }

   internal void SetLifetime(IFlagged<T0> lifetime, NextStage<T0> nextStage) {
      this.lifetime = lifetime;
      this.nextStage = nextStage;
   }

   /// <summary>
   /// The loop retries after a ThreadInterruptedException, so an interrupt while waiting for the
   /// lock never escapes; the counter is pre-incremented, so the first id is 1.
   /// </summary>
   public GridPoint CreateHandle() {
      while (true) {
         try {
            object lockObject = syncRoot;
            bool lockTaken = false;
            try {
               Monitor.Enter(lockObject, ref lockTaken);
               return new GridPoint(++nextId);
            }
            finally {
               if (lockTaken) {
                  Monitor.Exit(lockObject);
               }
            }
         }
         catch (ThreadInterruptedException) {
         }
      }
   }

   protected void Add(int key, T0 item) {
      items.Add(key, item);
   }

   protected int GetCount() {
      return items.Count;
   }

   internal bool IsFull() {
      int count = items.Count;
      return count >= this.capacity;
   }

   /// <summary>
   /// Unlike Drain, clearing here starts a new generation, which raises the IsWithinCapacity limit
   /// by one capacity.
   /// </summary>
   internal void ClearAll() {
      items.Clear();
      IncrementGeneration();
   }

   /// <summary>
   /// The product is taken in long so it cannot overflow int: capacity 100 and generation 3 let
   /// values up to 300 pass.
   /// </summary>
   protected bool IsWithinCapacity(int value) {
      return value <= (long)this.capacity * this.generation;
   }

   protected void IncrementGeneration() {
      this.generation = this.generation + 1;
   }

   public System.Collections.Generic.IList<T0> GetItems() {
      return new List<T0>(items.Values);
   }

   /// <summary>
   /// SortedDictionary enumerates by ascending key, so items are enqueued in key order before being
   /// removed; the generation is left unchanged.
   /// </summary>
   internal void Drain(PendingQueue<T0> queue) {
      int count = items.Values.Count;
      TraceLog.WriteMessage(ResourceStrings2.GetString(-922790727) + count + ResourceStrings2.GetString(-922790775), queue);
      foreach (T0 item in items.Values) {
         queue.Enqueue(item);
      }

      items.Clear();
   }

   public void OnError(Exception exception) {
      this.runner.RecordError(exception);
   }

   internal void ReleaseLifetime() {
      this.lifetime.__nf2c148cffa588117e1f06d0e();
   }

   internal void ReleaseSecondary() {
      // The next stage may be absent, unlike the lifetime used in ReleaseLifetime.
      if (this.nextStage != null) {
         this.nextStage.__nf2c148cffa588117e1f06d0e();
      }
   }

   internal bool CanExtend() {
      return this.lifetime.IsReadOnly();
   }

   public bool IsExpired() {
      return this.lifetime.IsHidden();
   }

   public bool HasPendingWork() {
      return this.lifetime.IsSealed();
   }

   public void Shutdown() {
      this.lifetime.SetSealed(true);
      ReleaseLifetime();
   }

   private readonly PipelineRunner<T0> runner;
   private volatile int nextId;
   private volatile int generation = 1;
   private readonly int capacity = int.MaxValue;
   private static readonly object syncRoot = new object();
   private readonly SortedDictionary<int, T0> items;
   private IFlagged<T0> lifetime;
   private NextStage<T0> nextStage;
}
