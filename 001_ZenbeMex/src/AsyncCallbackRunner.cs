/// <summary>
/// Runs a caller's callback, either a synchronous Action&lt;T0&gt; or a Func&lt;T0, Task&gt;, once
/// for each item accepted through TryEnqueue or Subscribe. The private constructor picks one of two
/// backends and sets exactly one of them: a bla&lt;T0&gt; for an Action whose options pass a narrow
/// set of checks, or a plk&lt;T0&gt; fed by a per-item delegate in every other case. Every later
/// member tests targetCore for null and forwards to whichever backend exists, so completion,
/// failure, counts and display text all come from that backend. Nested classes hold the cached
/// continuation delegates and the per-item closures that route items back to InvokeAction or
/// InvokeFunction.
/// </summary>
internal sealed class AsyncCallbackRunner<T0> : ISubscription<T0>, IAsyncOperation, IValueProducer
{
  /// <summary>
  /// General backend, built whenever the bla&lt;T0&gt; path is not taken; members read a null here
  /// as the sign that singleTarget is in use.
  /// </summary>
  private readonly plk<T0> targetCore;
  /// <summary>
  /// Set only for an Action callback that passes every fast-path check in the constructor,
  /// otherwise null.
  /// </summary>
  private readonly bla<T0> singleTarget;
  /// <summary>
  /// The public constructors only cast the callback to Delegate and supply BasicConstraints.Default
  /// when no options are given; the private constructor tells the two callback kinds apart again by
  /// type tests.
  /// </summary>
  public AsyncCallbackRunner(System.Action<T0> action)
    : this((System.Delegate) action, BasicConstraints.Default)
  {
  }

  public AsyncCallbackRunner(System.Action<T0> action, BasicConstraints options)
    : this((System.Delegate) action, options)
  {
  }

  public AsyncCallbackRunner(System.Func<T0, System.Threading.Tasks.Task> function)
    : this((System.Delegate) function, BasicConstraints.Default)
  {
  }

  public AsyncCallbackRunner(System.Func<T0, System.Threading.Tasks.Task> function, BasicConstraints options)
    : this((System.Delegate) function, options)
  {
  }

  private AsyncCallbackRunner(System.Delegate callback, BasicConstraints options)
  {
    // Built before the null checks because both backend delegates reach this runner through its
    // Owner field.
    AsyncCallbackRunner<T0>.ActionState state = new AsyncCallbackRunner<T0>.ActionState();
    state.Owner = this;
    // A null callback or null options throws ArgumentNullException before any backend exists.
    if (callback == null)
    {
      throw new System.ArgumentNullException(StringTable.cgza(1246177155));
    }
    if (options == null)
    {
      throw new System.ArgumentNullException(StringTable.cgza(1246177144));
    }
    // From here on only the object returned by Copy() is read and handed to a backend, not the
    // caller's argument.
    options = options.Copy();
    // The as-cast gives null for a Func<T0, Task>, so a non-null Action here marks the synchronous
    // case.
    state.Action = callback as System.Action<T0>;
    System.Threading.CancellationToken token;
    // The fast path needs all of: an Action callback, GetIsCa() true, a path length constraint of
    // exactly 1, a token that cannot be canceled and emtx() equal to -1; failing any one leaves
    // singleTarget null.
    if (state.Action != null && options.GetIsCa() && options.GetPathLenConstraint() == 1)
    {
      token = options.emtu();
      if (!token.CanBeCanceled && options.emtx() == -1)
      {
        singleTarget = new bla<T0>(this, state.Action, options);
      }
    }
    // General path: the callback is wrapped in a delegate over KeyValuePair<T0, long>, and only
    // the Key reaches the callback.
    if (singleTarget == null)
    {
      if (state.Action != null)
      {
        targetCore = new plk<T0>(this, new System.Action<System.Collections.Generic.KeyValuePair<T0, long>>(state.Invoke), null, options, fe.SyncCompletion);
      }
      else
      {
        // A Func needs the callback and the state together, so a closure carries both and the
        // target is marked fe.AsyncCompletion.
        AsyncCallbackRunner<T0>.ActionClosure closure = new AsyncCallbackRunner<T0>.ActionClosure();
        closure.State = state;
        closure.Callback = callback as System.Func<T0, System.Threading.Tasks.Task>;
        targetCore = new plk<T0>(this, new System.Action<System.Collections.Generic.KeyValuePair<T0, long>>(closure.Run), null, options, fe.AsyncCompletion);
      }
      // Cancellation of the options' token calls ContinuationHelper.CompleteTarget on targetCore;
      // the static delegate is created on first use and reused. The fast path needs no hook
      // because it requires a token that cannot be canceled.
      AsyncHelpers.RegisterCancellation(options.emtu(), GetCompletion(), AsyncCallbackRunner<T0>.ContinuationHelper.CompleteAction ?? (AsyncCallbackRunner<T0>.ContinuationHelper.CompleteAction = new System.Action<object>(AsyncCallbackRunner<T0>.ContinuationHelper.Instance.CompleteTarget)), (object) targetCore);
    }
    TraceRegistry trace = TraceRegistry.elne;
    if (trace.IsEnabled())
    {
      trace.elnf((IAsyncOperation) this, (IFormatSource) options);
    }
  }

  /// <summary>
  /// Exceptions that AsyncHelpers.IsCancellation recognizes are dropped; others are rethrown with a
  /// bare throw, keeping their stack. The finally block checks djrq() and calls djrr(-1) whether or
  /// not the callback threw.
  /// </summary>
  private void InvokeAction(System.Action<T0> action, System.Collections.Generic.KeyValuePair<T0, long> item)
  {
    try
    {
      action.Invoke(item.Key);
    }
    catch (System.Exception ex)
    {
      if (!AsyncHelpers.IsCancellation(ex))
      {
        throw;
      }
    }
    finally
    {
      if (targetCore.djrq())
      {
        targetCore.djrr(-1);
      }
    }
  }

  /// <summary>
  /// Settles one asynchronous call on one of three paths: no task (a synchronous throw or a null
  /// return), a task already completed, or a task still running.
  /// </summary>
  private void InvokeFunction(System.Func<T0, System.Threading.Tasks.Task> function, System.Collections.Generic.KeyValuePair<T0, long> item)
  {
    System.Threading.Tasks.Task task = null;
    System.Exception error = null;
    try
    {
      task = function.Invoke(item.Key);
    }
    catch (System.Exception ex)
    {
      error = ex;
    }
    // A non-cancellation error gets the item attached and is reported through djqx; djrc(-1) runs
    // even when the callback just returned null without throwing.
    if (task == null)
    {
      if (error != null && !AsyncHelpers.IsCancellation(error))
      {
        AsyncHelpers.AttachContext<T0>(error, item.Key, false);
        targetCore.djqx(error, true, true, false, false);
      }
      targetCore.djrc(-1);
      return;
    }
    if (task.IsCompleted)
    {
      CompleteFunctionTask(task);
      return;
    }
    // This runner is passed as continuation state, so one cached delegate serves every item;
    // ExecuteSynchronously runs it where the task completes, and CancellationToken.None keeps it
    // from being skipped.
    task.ContinueWith(AsyncCallbackRunner<T0>.ContinuationHelper.ContinueAction ?? (AsyncCallbackRunner<T0>.ContinuationHelper.ContinueAction = new System.Action<System.Threading.Tasks.Task, object>(AsyncCallbackRunner<T0>.ContinuationHelper.Instance.ContinueTarget)), (object) this, System.Threading.CancellationToken.None, AsyncHelpers.WithDenyChildAttach(System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously), System.Threading.Tasks.TaskScheduler.Default);
  }

  /// <summary>
  /// A faulted task reports its AggregateException, a canceled or successful one reports nothing,
  /// and djrc(-1) always follows. Unlike the synchronous error path, the fourth djqx flag is true
  /// here.
  /// </summary>
  private void CompleteFunctionTask(System.Threading.Tasks.Task task)
  {
    if (task.IsFaulted)
    {
      targetCore.djqx(task.Exception, true, true, true, false);
    }
    targetCore.djrc(-1);
  }

  /// <summary>
  /// Passes no exception and all-false flags to targetCore, or null to ajrb on the other backend.
  /// </summary>
  public void Complete()
  {
    if (targetCore != null)
    {
      targetCore.djqx(null, false, false, false, false);
      return;
    }
    singleTarget.ajrb(null);
  }

  /// <summary>
  /// Rejects a null exception, then forwards it with only the first djqx flag set.
  /// </summary>
  void IAsyncOperation.Fail(System.Exception exception)
  {
    if (exception == null)
    {
      throw new System.ArgumentNullException(StringTable.cgza(1246177141));
    }
    if (targetCore != null)
    {
      targetCore.djqx(exception, true, false, false, false);
      return;
    }
    singleTarget.ajrb(exception);
  }

  public System.Threading.Tasks.Task GetCompletion()
  {
    if (targetCore == null)
    {
      return singleTarget.ajre();
    }
    return targetCore.djqz();
  }

  /// <summary>
  /// Returns true only when djqy answers rcx.Accepted, using AsyncHelpers.cfue as context, a null
  /// source and consume false.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
  public bool TryEnqueue(T0 item)
  {
    if (targetCore == null)
    {
      return singleTarget.ajqv(item);
    }
    return targetCore.djqy(AsyncHelpers.cfue, item, null, false) == rcx.Accepted;
  }

  rcx ISubscription<T0>.Subscribe(ISubscriptionContext context, T0 item, IAsyncQueue<T0> source, bool consume)
  {
    if (targetCore == null)
    {
      return singleTarget.ajqw(context, item, source, consume);
    }
    return targetCore.djqy(context, item, source, consume);
  }

  public int GetCount()
  {
    if (targetCore == null)
    {
      return singleTarget.ajra();
    }
    return targetCore.djra();
  }

  /// <summary>
  /// For plk&lt;T0&gt; the count comes from the djru() view's djsd(), a different call than
  /// GetCount's djra(); for bla&lt;T0&gt; both use ajra().
  /// </summary>
  private int GetInputCount()
  {
    if (targetCore == null)
    {
      return singleTarget.ajra();
    }
    return targetCore.djru().djsd();
  }

  public override string ToString()
  {
    return AsyncHelpers.DescribeTarget((IAsyncOperation) this, (IFormatSource) (targetCore != null ? targetCore.djrt() : singleTarget.ajrg()));
  }

  private object GetDebuggerDisplay()
  {
    return string.Format(StringTable.cgza(1246177122), (object) AsyncHelpers.DescribeTarget((IAsyncOperation) this, (IFormatSource) (targetCore != null ? targetCore.djrt() : singleTarget.ajrg())), (object) GetInputCount());
  }

  object IValueProducer.Produce()
  {
    return GetDebuggerDisplay();
  }

  /// <summary>
  /// One shared instance plus two delegates bound to it, filled lazily by the ??= expressions in
  /// the constructor and InvokeFunction.
  /// </summary>
  [System.Serializable]
  private sealed class ContinuationHelper
  {
    public static System.Action<object> CompleteAction;
    public static System.Action<System.Threading.Tasks.Task, object> ContinueAction;
    public static readonly AsyncCallbackRunner<T0>.ContinuationHelper Instance = new AsyncCallbackRunner<T0>.ContinuationHelper();
    public ContinuationHelper()
    {
    }

    /// <summary>
    /// The state is the targetCore passed at registration, so this cast matches it.
    /// </summary>
    internal void CompleteTarget(object target)
    {
      ((plk<T0>) target).djqx(null, true, false, false, false);
    }

    internal void ContinueTarget(System.Threading.Tasks.Task task, object runner)
    {
      ((AsyncCallbackRunner<T0>) runner).CompleteFunctionTask(task);
    }
  }

  private sealed class ActionClosure
  {
    public System.Func<T0, System.Threading.Tasks.Task> Callback;
    public AsyncCallbackRunner<T0>.ActionState State;
    public ActionClosure()
    {
    }

    internal void Run(System.Collections.Generic.KeyValuePair<T0, long> item)
    {
      State.Owner.InvokeFunction(Callback, item);
    }
  }

  /// <summary>
  /// Captures the view of whichever backend exists at construction; each getter then uses the
  /// non-null view.
  /// </summary>
  private sealed class StateSnapshot
  {
    private readonly AsyncCallbackRunner<T0> owner;
    private readonly plk<T0>.plm coreView;
    private readonly bla<T0>.blc singleView;
    public StateSnapshot(AsyncCallbackRunner<T0> runner)
    {
      owner = runner;
      if (owner.targetCore != null)
      {
        coreView = runner.targetCore.djru();
        return;
      }
      singleView = runner.singleTarget.ajrh();
    }

    public System.Collections.Generic.IEnumerable<T0> GetItems()
    {
      if (coreView == null)
      {
        return singleView.ajrr();
      }
      return coreView.djse();
    }

    /// <summary>
    /// Only the plk&lt;T0&gt; view exposes a work queue; with bla&lt;T0&gt; this is null.
    /// </summary>
    public IWorkQueue<IAsyncQueue<T0>, ISubscriptionContext> GetTarget()
    {
      if (coreView == null)
      {
        return null;
      }
      return coreView.djsf();
    }

    public int GetWaitingCount()
    {
      if (coreView == null)
      {
        return singleView.ajrs();
      }
      return coreView.djsg();
    }

    public BasicConstraints GetOptions()
    {
      if (coreView == null)
      {
        return singleView.ajrt();
      }
      return coreView.djsh();
    }

    public bool IsRunning()
    {
      if (coreView == null)
      {
        return singleView.ajru();
      }
      return coreView.djsi();
    }

    public bool IsFinished()
    {
      if (coreView == null)
      {
        return singleView.ajrv();
      }
      return coreView.djsj();
    }

    public int GetIdentityHash()
    {
      return AsyncHelpers.GetTaskId((IAsyncOperation) owner);
    }
  }

  private sealed class ActionState
  {
    public AsyncCallbackRunner<T0> Owner;
    public System.Action<T0> Action;
    public ActionState()
    {
    }

    internal void Invoke(System.Collections.Generic.KeyValuePair<T0, long> item)
    {
      Owner.InvokeAction(Action, item);
    }
  }
}
