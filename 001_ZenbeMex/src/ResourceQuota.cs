/*
 * Tracks three non-negative counts, a busy flag, a Bounds3 of counters and a QueueState, and
 * answers admission questions from them. CanAccept combines the counts, counters and queue into a
 * single yes or no. CanStart and IsFree read the busy flag together with the queue or the idle
 * count, and the load getters take maxima over the idle count and counter sides.
 */
using System;

internal sealed class ResourceQuota
{
  private readonly QueueState queue;

  private bool busy;
  private readonly Bounds3 counters;
  private int blockedCount;
  private int idleCount;
  private int activeCount;

  internal ResourceQuota()
  {
    this.counters = new Bounds3();
    this.queue = new QueueState();
  }

  internal Bounds3 GetCounters()
  {
    return this.counters;
  }

  /// <summary>
  /// e picks which count is checked, d refuses any nonzero count, and x counts double. E.g. e true,
  /// active 1 and x 2 give 1+4 = 5, which passes, while x 3 gives 7 and fails. The blocked count
  /// and Right() matter only when e is false, and a suspended queue always refuses.
  /// </summary>
  internal bool CanAccept(bool d, bool e, int x)
  {
    int num = e ? ActiveCount() : IdleCount();
    if (num > 0 & d)
      return false;
    if (num + x*2 > 5)
      return false;
    if (GetCounters().Top() > 5)
      return false;
    if (!e)
    {
      if (BlockedCount() > 0 || TertiaryLoad() > 5)
        return false;
    }
    return !GetQueue().dwue(FlagKind3.Suspended);
  }

  /// <summary>
  /// An instance from here starts with an idle count of 360. Its CanAccept with e false therefore
  /// fails the size check for any x ≥ 0 until IdleCount is 5 or less, and IsFree returns false.
  /// </summary>
  internal static ResourceQuota Create()
  {
    var d = new ResourceQuota();
    d.IdleCount(360);
    return d;
  }

  internal int ActiveCount()
  {
    return activeCount;
  }

  internal void ActiveCount(int d)
  {
    if (d < 0)
      throw new ArgumentOutOfRangeException("commandCountValue cannot be negative.");
    activeCount = d;
  }

  internal int IdleCount()
  {
    return idleCount;
  }

  internal void IdleCount(int d)
  {
    if (d < 0)
      throw new ArgumentOutOfRangeException("commandCountValue cannot be negative.");
    idleCount = d;
  }

  internal bool HasIdle()
  {
    return IdleCount() > 0;
  }

  internal int BlockedCount()
  {
    return blockedCount;
  }

  /// <summary>
  /// Setting any value, 0 included, also marks the quota busy, and no member clears that flag, so
  /// CanStart and IsFree return false from then on.
  /// </summary>
  internal void BlockedCount(int d)
  {
    if (d < 0)
      throw new ArgumentOutOfRangeException("commandCountValue cannot be negative.");
    blockedCount = d;
    this.SetBusy(true);
  }

  internal bool IsBusy()
  {
    return busy;
  }

  private void SetBusy(bool d)
  {
    busy = d;
  }

  internal QueueState GetQueue()
  {
    return queue;
  }

  internal bool CanStart()
  {
    if (IsBusy())
      return false;
    return GetQueue().dwud();
  }

  internal bool IsFree()
  {
    if (HasIdle())
      return false;
    return !IsBusy();
  }

  /// <summary>
  /// E.g. an idle count of 360 and Top() of 2 give 360.
  /// </summary>
  internal int PeakLoad()
  {
    return System.Math.Max(this.IdleCount(), GetCounters().Top());
  }

  internal int MaxLoadMedium()
  {
    return System.Math.Max(this.PeakLoad(), GetCounters().Bottom());
  }

  internal int MaxLoadHigh()
  {
    return System.Math.Max(this.PeakLoad(), GetCounters().Right());
  }

  internal int PrimaryLoad()
  {
    return GetCounters().Top();
  }

  internal int SecondaryLoad()
  {
    return GetCounters().Bottom();
  }

  internal int TertiaryLoad()
  {
    return GetCounters().Right();
  }
}
