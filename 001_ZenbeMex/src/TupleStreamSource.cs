/*
 * Joins values from two input targets into Tuple pairs and offers them through a source buffer.
 * Each JoinTarget stores incoming values under a shared TargetResources. When it calls JoinValues,
 * one value is taken from each target, paired into a tuple and added to the buffer. Completion
 * runs both ways: the output completes when both targets finish, and a fault in the output is
 * routed back through Fault. Linking, reserving and consuming are delegated to the buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TupleStreamSource<T0, T1> : IFilterableList<Tuple<T0, T1>>, IEntryStore<Tuple<T0, T1>>, IAsyncCompletion, IDescribable
{
	private readonly TargetResources sharedResources;

	private readonly SourceBuffer<Tuple<T0, T1>> source;

	private readonly JoinTarget<T0> firstTarget;

	private readonly JoinTarget<T1> secondTarget;

	public TupleStreamSource()
		: this(BlockOptions.Default)
	{
	}

	/// <summary>
	/// Null options throw. The rest of the constructor works on options.Clone() instead of the
	/// caller's instance.
	/// </summary>
	public TupleStreamSource(BlockOptions options)
	{
		if (options == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246173491));
		}
		options = options.Clone();
		Action<IEntryStore<Tuple<T0, T1>>, int> onAdded = null;
		// The count callback exists only for a bounded capacity. It passes the count to
		// OnItemsRemoved on the shared resources.
		if (options.GetBoundedCapacity() > 0)
		{
			onAdded = delegate(IEntryStore<Tuple<T0, T1>> store, int count)
			{
				((TupleStreamSource<T0, T1>)store).sharedResources.OnItemsRemoved(count);
			};
		}
		// The callbacks find sharedResources through their store or state argument when they run.
		// They can therefore be created before sharedResources is assigned on the next lines.
		source = new SourceBuffer<Tuple<T0, T1>>(this, options, delegate(IEntryStore<Tuple<T0, T1>> store)
		{
			((TupleStreamSource<T0, T1>)store).sharedResources.ProcessMessages();
		}, onAdded, null);
		// The array is handed to TargetResources while still empty and is filled right after.
		// Because it is the same array object, the resources see both targets once they are
		// assigned.
		JoinTargetBase[] targets = new JoinTargetBase[2];
		sharedResources = new TargetResources(this, targets, JoinValues, HandleFault, options);
		targets[0] = (firstTarget = new JoinTarget<T0>(sharedResources));
		targets[1] = (secondTarget = new JoinTarget<T1>(sharedResources));
		// The output buffer is completed only after both input targets have completed.
		Task.Factory.ContinueWhenAll(new Task[2] { firstTarget.GetCompletion(), secondTarget.GetCompletion() }, CompleteOutput, CancellationToken.None, AsyncHelper.GetContinuationOptions(TaskContinuationOptions.None), TaskScheduler.Default);
		// Runs only when the output completion faults, and sends that exception back through
		// Fault.
		source.GetCompletion().ContinueWith(delegate(Task task, object state)
		{
			IAsyncCompletion completion = (TupleStreamSource<T0, T1>)state;
			completion.Fault(task.Exception);
		}, this, CancellationToken.None, AsyncHelper.GetContinuationOptions(TaskContinuationOptions.None) | TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
		AsyncHelper.RegisterCancellation(options.GetCancellationToken(), source.GetCompletion(), delegate(object state)
		{
			((TupleStreamSource<T0, T1>)state).sharedResources.ProcessMessages();
		}, this);
		CacheTrace trace = CacheTrace.Log;
		if (trace.IsEnabled())
		{
			trace.BlockCreated(this, options);
		}
	}

	public IDisposable Subscribe(IEntryKey<Tuple<T0, T1>> target, CacheOptions linkOptions)
	{
		return source.Subscribe(target, linkOptions);
	}

	public bool TryFind2(Predicate<Tuple<T0, T1>> filter, [NotNullWhen(true)] out Tuple<T0, T1> item)
	{
		return source.TryFind(filter, out item);
	}

	public bool TryGetList([NotNullWhen(true)] out IList<Tuple<T0, T1>> items)
	{
		return source.TryGetList(out items);
	}

	public int GetCount()
	{
		return source.GetCount();
	}

	[SpecialName]
	public Task Completion()
	{
		return source.GetCompletion();
	}

	public void Complete()
	{
		firstTarget.Complete((Exception)null, false, false);
		secondTarget.Complete((Exception)null, false, false);
	}

	/// <summary>
	/// Rejects a null exception. The exception is recorded under the shared lock, and only if the
	/// join has not already completed. Both targets are completed either way.
	/// </summary>
	void IAsyncCompletion.Fault(Exception exception)
	{
		if (exception == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246173480));
		}
		lock (sharedResources.GetLock())
		{
			if (!sharedResources.Completed)
			{
				sharedResources.ExceptionAction(exception);
			}
		}
		Complete();
	}

	public IEntryKey<T0> FirstOutput()
	{
		return firstTarget;
	}

	public IEntryKey<T1> SecondOutput()
	{
		return secondTarget;
	}

	Tuple<T0, T1> IEntryStore<Tuple<T0, T1>>.ConsumeMessage(MessageHeader header, IEntryKey<Tuple<T0, T1>> target, out bool consumed)
	{
		return source.Consume(header, target, out consumed);
	}

	bool IEntryStore<Tuple<T0, T1>>.ReserveMessage(MessageHeader header, IEntryKey<Tuple<T0, T1>> target)
	{
		return source.Reserve(header, target);
	}

	void IEntryStore<Tuple<T0, T1>>.ReleaseReservation(MessageHeader header, IEntryKey<Tuple<T0, T1>> target)
	{
		source.Release(header, target);
	}

	private int GetOutputCount()
	{
		return source.GetDebugView().GetOutputCount();
	}

	public override string ToString()
	{
		return AsyncHelper.GetName(this, source.GetOptions());
	}

	private object GetDebuggerDisplay()
	{
		return string.Format(StringTable.GetString(1246173477), AsyncHelper.GetName(this, source.GetOptions()), GetOutputCount());
	}

	object IDescribable.GetDescription()
	{
		return GetDebuggerDisplay();
	}

	/// <summary>
	/// The first target is read before the second, so each tuple pairs their next values in that
	/// order.
	/// </summary>
	private void JoinValues()
	{
		source.AddMessage(Tuple.Create<T0, T1>(firstTarget.GetNextValue(), secondTarget.GetNextValue()));
	}

	/// <summary>
	/// Faulted is set with a volatile write before the exception is added to the output buffer.
	/// </summary>
	private void HandleFault(Exception exception)
	{
		Volatile.Write(ref sharedResources.Faulted, true);
		source.AddException(exception);
	}

	private void CompleteOutput(Task[] tasks)
	{
		source.Complete();
	}

	/// <summary>
	/// Debugger view that reads the owner's shared resources and its source buffer view without
	/// changing them.
	/// </summary>
	private sealed class TupleStreamView
	{
		private readonly TupleStreamSource<T0, T1> owner;

		private readonly SourceBuffer<Tuple<T0, T1>>.DebugView sourceView;

		public TupleStreamView(TupleStreamSource<T0, T1> owner)
		{
			this.owner = owner;
			sourceView = owner.source.GetDebugView();
		}

		public IEnumerable<Tuple<T0, T1>> GetItems()
		{
			return sourceView.GetItems();
		}

		public long GetTotalCount()
		{
			return owner.sharedResources.TotalCount;
		}

		public Task GetCompletionTask()
		{
			return owner.sharedResources.CompletionTask;
		}

		public Task GetSourceCompletion()
		{
			return sourceView.GetCompletion();
		}

		public BlockOptions GetOptions()
		{
			return (BlockOptions)sourceView.GetOptions();
		}

		public bool IsCompleted()
		{
			return owner.sharedResources.Completed;
		}

		public bool HasPendingValues()
		{
			return sourceView.HasPendingValues();
		}

		public int GetIdentity()
		{
			return AsyncHelper.GetId(owner);
		}

		public IEntryKey<T0> GetFirstOutput()
		{
			return owner.firstTarget;
		}

		public IEntryKey<T1> GetSecondOutput()
		{
			return owner.secondTarget;
		}

		public EntryCache<Tuple<T0, T1>> GetQueue()
		{
			return sourceView.GetQueue();
		}

		public IEntryKey<Tuple<T0, T1>> GetSnapshotSource()
		{
			return sourceView.GetNextTarget();
		}
	}
}
