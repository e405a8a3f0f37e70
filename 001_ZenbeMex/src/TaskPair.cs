/*
 * Zips two input streams into a stream of pairs. Values sent to GetFirst() and GetSecond() land in
 * two ValueSource2 slots owned by one BatchTaskRunner. The runner calls EmitPair to take one
 * current value from each slot and post them as a Tuple into a BatchBlock. That block serves
 * consumers through Subscribe, TryFind, snapshots, reading and reservation. The block completes
 * once both sources' completion tasks finish. A block fault reaches Fail, which reports the
 * exception to the runner's error handler and finishes both sources. Cancellation from the options
 * aborts the runner's items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TaskPair<T0, T1> : IChainQueue<Tuple<T0, T1>>, IChainReader<Tuple<T0, T1>>, IAsyncOperation, IBoxed
{
	private readonly BatchTaskRunner mRunner;
	private readonly BatchBlock<Tuple<T0, T1>> mBlock;
	private readonly ValueSource2<T0> mFirst;
	private readonly ValueSource2<T1> mSecond;

	public TaskPair()
		: this(RenderOptions4.Default)
	{
	}

	/// <summary>
	/// Throws on null and keeps options.Clone() rather than the caller's instance.
	/// </summary>
	public TaskPair(RenderOptions4 options)
	{
		if (options == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077883578));
		options = options.Clone();

		SourceSlot[] slots;

		Action<IChainReader<Tuple<T0, T1>>, int> itemAction = null;
		// A throttle release callback is wired only when a positive maximum depth is configured.
		// It gives the runner back the number of items consumed.
		if (options.GetMaxDepth() > 0)
			itemAction = (reader, count) => ((TaskPair<T0, T1>)reader).mRunner.ReleaseThrottle(count);

		mBlock = new BatchBlock<Tuple<T0, T1>>(
			this,
			options,
			reader => ((TaskPair<T0, T1>)reader).mRunner.AbortItems(),
			itemAction,
			null);

		// The slot array is created before the runner but filled after it, because each source
		// needs the runner in its constructor. The runner holds the same array reference, so it
		// sees the filled slots.
		slots = new SourceSlot[2];

		mRunner = new BatchTaskRunner(this, slots, EmitPair, OnRunnerFault, options);

		slots[0] = mFirst = new ValueSource2<T0>(mRunner);
		slots[1] = mSecond = new ValueSource2<T1>(mRunner);

		// The block is completed only after both source completion tasks have finished.
		Task.Factory.ContinueWhenAll(
			new Task[] { mFirst.GetCompletionTask(), mSecond.GetCompletionTask() },
			OnSourcesCompleted,
			CancellationToken.None,
			TaskHelper.AdjustOptions(TaskContinuationOptions.None),
			TaskScheduler.Default);

		// Runs only on fault and routes the block's exception into Fail through this instance
		// passed as state.
		mBlock.GetTask().ContinueWith(
			(task, state) => ((IAsyncOperation)state).Fail(task.Exception),
			this,
			CancellationToken.None,
			TaskHelper.AdjustOptions(TaskContinuationOptions.None) | TaskContinuationOptions.OnlyOnFaulted,
			TaskScheduler.Default);

		TaskHelper.RegisterCancellation(
			options.GetCancellation(),
			mBlock.GetTask(),
			state => ((TaskPair<T0, T1>)state).mRunner.AbortItems(),
			this);

		DiagnosticTracer tracer = DiagnosticTracer.Instance;
		if (tracer.IsEnabled())
			tracer.OnCreated(this, options);
	}

	public IDisposable Subscribe(IChainVisitor<Tuple<T0, T1>> visitor, RetryPolicy policy)
	{
		return mBlock.Subscribe(visitor, policy);
	}

	public bool TryFind(Predicate<Tuple<T0, T1>> predicate, [NotNullWhen(true)] out Tuple<T0, T1> item)
	{
		return mBlock.TryFind(predicate, out item);
	}

	public bool TryGetSnapshot([NotNullWhen(true)] out IList<Tuple<T0, T1>> items)
	{
		return mBlock.TryGetSnapshot(out items);
	}

	public int GetCount()
	{
		return mBlock.GetCount();
	}

	public Task GetTask()
	{
		return mBlock.GetTask();
	}

	/// <summary>
	/// Finishes only the two sources. The block itself completes later, through OnSourcesCompleted.
	/// </summary>
	public void Complete()
	{
		mFirst.Finish(null, false, false);
		mSecond.Finish(null, false, false);
	}

	void IAsyncOperation.Fail(Exception exception)
	{
		if (exception == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077883533));

		// The error handler runs under the runner's lock and is skipped once the runner is
		// stopping. Both sources are finished either way.
		lock (mRunner.SyncRoot())
		{
			if (!mRunner.isStopping)
				mRunner.errorHandler.Invoke(exception);
		}

		Complete();
	}

	public IChainVisitor<T0> GetFirst()
	{
		return mFirst;
	}

	public IChainVisitor<T1> GetSecond()
	{
		return mSecond;
	}

	Tuple<T0, T1> IChainReader<Tuple<T0, T1>>.ReadItem(ContextToken token, IChainVisitor<Tuple<T0, T1>> visitor, out bool consumed)
	{
		return mBlock.ReadItem(token, visitor, out consumed);
	}

	bool IChainReader<Tuple<T0, T1>>.TryReserve(ContextToken token, IChainVisitor<Tuple<T0, T1>> visitor)
	{
		return mBlock.TryReserve(token, visitor);
	}

	void IChainReader<Tuple<T0, T1>>.ReleaseReservation(ContextToken token, IChainVisitor<Tuple<T0, T1>> visitor)
	{
		mBlock.ReleaseReservation(token, visitor);
	}

	private int GetPendingCount()
	{
		return mBlock.GetCore().GetPendingCount();
	}

	public override string ToString()
	{
		return TaskHelper.Describe(this, mBlock.GetDescription());
	}

	private object GetDebugView()
	{
		return string.Format(
			StringTable2.Lookup(-2077883544),
			TaskHelper.Describe(this, mBlock.GetDescription()),
			GetPendingCount());
	}

	object IBoxed.GetBoxedValue()
	{
		return GetDebugView();
	}

	private void EmitPair()
	{
		// Takes one value from each source per call, so every tuple pairs the values of both
		// sources in order.
		mBlock.Post(Tuple.Create(mFirst.TakeCurrent(), mSecond.TakeCurrent()));
	}

	private void OnRunnerFault(Exception exception)
	{
		// A volatile write, so other threads reading isCancelled see the flag before the block
		// faults.
		Volatile.Write(ref mRunner.isCancelled, true);
		mBlock.Fault(exception);
	}

	private void OnSourcesCompleted(Task[] tasks)
	{
		mBlock.Complete();
	}

	/// <summary>
	/// Read-only view over the owner's block cursor and runner fields, including counts, current
	/// task, configuration and both sources.
	/// </summary>
	private sealed class PairView
	{
		private readonly TaskPair<T0, T1> mOwner;
		private readonly BatchBlock<Tuple<T0, T1>>.CoreCursor mCursor;

		public PairView(TaskPair<T0, T1> owner)
		{
			mOwner = owner;
			mCursor = owner.mBlock.GetCore();
		}

		public IEnumerable<Tuple<T0, T1>> GetItems()
		{
			return mCursor.GetItems();
		}

		public long GetTotalCount()
		{
			return mOwner.mRunner.completedCount;
		}

		public Task GetCompletion()
		{
			return mOwner.mRunner.currentTask;
		}

		public Task GetDoneTask()
		{
			return mCursor.GetDoneTask();
		}

		public RenderOptions4 GetConfig()
		{
			return (RenderOptions4)mCursor.GetConfig();
		}

		public bool IsDisposed()
		{
			return mOwner.mRunner.isStopping;
		}

		public bool IsComplete()
		{
			return mCursor.IsComplete();
		}

		public int GetIdentity()
		{
			return TaskHelper.GetId(mOwner);
		}

		public IChainVisitor<T0> GetFirstSource()
		{
			return mOwner.mFirst;
		}

		public IChainVisitor<T1> GetSecondSource()
		{
			return mOwner.mSecond;
		}

		public EntryTracker<Tuple<T0, T1>> GetSubject()
		{
			return mCursor.GetSubject();
		}

		public IChainVisitor<Tuple<T0, T1>> GetSink()
		{
			return mCursor.GetSink();
		}
	}
}
