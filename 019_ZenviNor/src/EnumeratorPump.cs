/// <summary>
/// Drains a PendingQueue and writes one trace message per item. Run pulls key/value pairs until the
/// key is -1 or the value is null, then shuts the BoundedPool down on every exit from the loop.
/// Exceptions thrown inside the loop go to the pool's OnError instead of propagating. Both queue
/// and pool must be set through SetIndex and SetCache before Run.
/// </summary>
internal sealed class EnumeratorPump<T0> : IKeyedStore<T0>, IStage<T0> where T0 : class {
    private PendingQueue<T0> queue;

  private BoundedPool<T0> pool;

  [System.Runtime.CompilerServices.SpecialName]
  public PendingQueue<T0> GetIndex() => this.queue;

  [System.Runtime.CompilerServices.SpecialName]
  public void SetIndex(PendingQueue<T0> a) => this.queue = a;

  [System.Runtime.CompilerServices.SpecialName]
  public BoundedPool<T0> GetCache() => this.pool;

  [System.Runtime.CompilerServices.SpecialName]
  public void SetCache(BoundedPool<T0> a) => this.pool = a;

  /// <summary>
  /// Reports unlimited capacity; Reserve below accepts any request and does nothing.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public int GetCapacity() => int.MaxValue;

  public void Reserve(int a)
  {
  }

  public void Run()
  {
    // These checks sit outside the try, so missing setup throws without OnError or Shutdown being
    // called.
    if (this.queue == null)
      throw new System.ArgumentException(ResourceStrings2.GetString(-922791187));
    if (this.pool == null)
      throw new System.ArgumentException(ResourceStrings2.GetString(-922791219));
    try
    {
      TraceLog.WriteMessage(ResourceStrings2.GetString(-922796798), (object)this);
      while (true)
      {
        System.Collections.Generic.KeyValuePair<int, T0> pair = this.queue.GetNextPair();
        if (pair.Key == -1 || (object) pair.Value == null)
          break;
        this.LogItem(pair.Key, pair.Value);
      }
    }
    catch (System.Exception ex)
    {
      this.pool.OnError(ex);
    }
    finally
    {
      // Runs after either the end marker or an error, so the pool is shut down exactly once per
      // started Run.
      this.pool.Shutdown();
      TraceLog.WriteMessage(ResourceStrings2.GetString(-922796749), (object)this);
    }
  }

  /// <summary>
  /// The message is built from the item's runtime type name and its key.
  /// </summary>
  protected void LogItem(int a, T0 b) => TraceLog.WriteMessage(string.Format(ResourceStrings2.GetString(-922791252), (object)((object)b).GetType().Name, (object)a), (object)this);
}
