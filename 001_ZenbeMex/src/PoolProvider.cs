/// <summary>
/// This class holds a shared source of instances to be reused in different places.
/// </summary>
internal static class PoolProvider {
  private static readonly IIndexedSource2 pool = PoolFactory.anpn().anpr();
  private static readonly object syncRoot = new object();

  /// <summary>
  /// Gets the current instance.
  /// </summary>
  public static ContextHandle Acquire() {
    // One lock guards both accessors, so the shared pool is never reached by two threads at once.
    lock (syncRoot)
    {
      return pool.GetCurrent();
    }
  }

  /// <summary>
  /// Gets the instance at the specified index.
  /// </summary>
  /// <param name="index">The index.</param>
  public static ContextHandle AcquireWithSize(int index) {
    // A negative index is rejected before the lock is taken.
    if (index < 0)
      throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077894443));
    lock (syncRoot)
    {
      return pool.GetAt(index);
    }
  }
}
