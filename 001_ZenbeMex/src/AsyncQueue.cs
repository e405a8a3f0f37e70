/*
 * Buffers offered items in a SubjectQueue helper, which stores them, serves linked targets and
 * owns the completion task. It can be bounded to a capacity. When bounded, an offer that cannot be
 * taken now is recorded as postponed along with its sender. A drain task later pulls these
 * postponed items. ReleaseSlots runs when items leave the helper; it frees capacity and schedules
 * draining again. Complete or Fail set decliningPermanently, but the helper is completed only once
 * no drain task is running. Every change to the shared state happens while holding a lock on the
 * helper object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
internal sealed class AsyncQueue<T> : wne<T, T>, ISubscription<T>, IAsyncOperation, IAsyncQueue<T>, ObservableBase<T>, IValueProducer
{
	private readonly SubjectQueue<T> source;
	private readonly qlu<T> boundingState;
	private bool decliningPermanently;
	private bool completionReserved;
	/// <summary>
	/// Uses the default options value IFormatSource.emtr.
	/// </summary>
	public AsyncQueue() : this(IFormatSource.emtr)
	{
	}
	public AsyncQueue(IFormatSource options)
	{
		if (options == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246176704));
		}
		// From here on, the value returned by emts() is used in place of the caller's object.
		options = options.emts();
		Action<IAsyncQueue<T>, int> onItemsRemoved = null;
		// A value of zero or below leaves boundingState null and registers no removal callback, so
		// the queue is unbounded and every offer is accepted at once.
		if (options.emtx() > 0)
		{
			onItemsRemoved = (owner, count) => ((AsyncQueue<T>)owner).ReleaseSlots(count);
			boundingState = new qlu<T>(options.emtx());
		}
		source = new SubjectQueue<T>(this, options, owner => ((AsyncQueue<T>)owner).Complete(), onItemsRemoved, null);
		// If the helper's completion task faults, the fault is passed back through Fail, so the
		// queue stops accepting offers.
		source.ervo().ContinueWith(new Action<Task, object>(HandleTaskFault), this, CancellationToken.None, AsyncHelpers.WithDenyChildAttach(TaskContinuationOptions.None) | TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
		// When the token from emtu() is cancelled, Complete is called.
		AsyncHelpers.RegisterCancellation(options.emtu(), source.ervo(), new Action<object>(CompleteFromState), this);
		TraceRegistry trace = TraceRegistry.elne;
		if (trace.IsEnabled())
		{
			trace.elnf(this, options);
		}
	}

	/// <summary>
	/// The helper instance is the single lock for every field in this class and in boundingState.
	/// </summary>
	private object GetLock()
	{
		return source;
	}

	rcx ISubscription<T>.Subscribe(ISubscriptionContext header, T value, IAsyncQueue<T> sender, bool consumeToAccept)
	{
		if (!header.dofi())
		{
			throw new ArgumentException(tzl.ejcm(), StringTable.cgza(1246176701));
		}
		if (sender == null && consumeToAccept)
		{
			throw new ArgumentException(tzl.ejcl(), StringTable.cgza(1246176682));
		}
		lock (GetLock())
		{
			if (decliningPermanently)
			{
				CompleteIfPossible();
				return rcx.DecliningPermanently;
			}
			// A bounded queue accepts directly only when faez() passes, nothing is postponed and
			// no drain task exists. This stops a new offer from overtaking senders that are
			// already waiting.
			if (boundingState == null || boundingState.faez() && boundingState.aqeq.ayjm() == 0 && boundingState.dqhp == null)
			{
				if (consumeToAccept)
				{
					bool consumed;
					// The item is pulled from the sender. If the sender reports it was not
					// consumed, for example because it went to another target, nothing is stored.
					value = sender.Take(header, this, out consumed);
					if (!consumed)
					{
						return rcx.NotAvailable;
					}
				}
				source.ervs(value);
				if (boundingState != null)
				{
					boundingState.faey++;
				}
				return rcx.Accepted;
			}
			// If there is no room, a sender is remembered for the drain task, but a bare value
			// with no sender is declined.
			if (sender != null)
			{
				boundingState.aqeq.ayjj(sender, header);
				return rcx.Postponed;
			}
			return rcx.Declined;
		}
	}

	public void Complete()
	{
		CompleteCore(null, false, false);
	}

	void IAsyncOperation.Fail(Exception exception)
	{
		if (exception == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246176679));
		}
		CompleteCore(exception, false, false);
	}

	private void CompleteCore(Exception exception, bool storeExceptionEvenIfAlreadyCompleting, bool clearDrainTask)
	{
		lock (GetLock())
		{
			// A Fail that arrives after completion has started is dropped, unless the caller
			// forces the exception to be stored.
			if (exception != null && (!decliningPermanently || storeExceptionEvenIfAlreadyCompleting))
			{
				source.ervu(exception);
			}
			if (clearDrainTask)
			{
				// Used when the drain task could not be started, so that its stale reference does
				// not hold off completion.
				boundingState.dqhp = null;
			}
			decliningPermanently = true;
			CompleteIfPossible();
		}
	}

	public IDisposable Listen(ISubscription<T> target, ConversionOptions options)
	{
		return source.ervk(target, options);
	}

	public bool TryGetItem(Predicate<T> filter, [MaybeNullWhen(false)] out T item)
	{
		return source.ervp(filter, out item);
	}

	public bool TryGetSnapshot([NotNullWhen(true)] out IList<T> items)
	{
		return source.ervq(out items);
	}

	public int GetCount()
	{
		return source.ervr();
	}

	public Task GetCompletion()
	{
		return source.ervo();
	}

	T IAsyncQueue<T>.Take(ISubscriptionContext header, ISubscription<T> target, out bool consumed)
	{
		return source.ervl(header, target, out consumed);
	}

	bool IAsyncQueue<T>.TryTake(ISubscriptionContext header, ISubscription<T> target)
	{
		return source.ervm(header, target);
	}

	void IAsyncQueue<T>.Put(ISubscriptionContext header, ISubscription<T> target)
	{
		source.ervn(header, target);
	}

	private void ReleaseSlots(int count)
	{
		if (boundingState != null)
		{
			lock (GetLock())
			{
				// The freed count is subtracted before a drain is scheduled, so that faez() sees
				// the new room.
				boundingState.faey -= count;
				ScheduleDrain(false);
				CompleteIfPossible();
			}
		}
	}

	internal void ScheduleDrain(bool isReplacement)
	{
		// At most one drain task exists at a time. A new one is created only when the queue is not
		// completing, senders are postponed and faez() passes.
		if (!decliningPermanently && boundingState.dqhp == null && boundingState.aqeq.ayjm() > 0 && boundingState.faez())
		{
			boundingState.dqhp = new Task(new Action<object>(DrainFromState), this, AsyncHelpers.CreateOptions(isReplacement));
			TraceRegistry trace = TraceRegistry.elne;
			if (trace.IsEnabled())
			{
				trace.elnf(this, boundingState.dqhp, TraceRegistry.utz.ProcessingInputMessages, boundingState.aqeq.ayjm());
			}
			Exception error = AsyncHelpers.StartTask(boundingState.dqhp, source.ervz().emtt());
			if (error != null)
			{
				// A start failure is reported from a separate task through HandleStartFailure.
				// That call also clears dqhp.
				Task.Factory.StartNew(new Action<object>(HandleStartFailure), error, CancellationToken.None, AsyncHelpers.CreateOptions(false), TaskScheduler.Default);
			}
		}
	}

	private void DrainPostponed()
	{
		try
		{
			// Each run consumes at most emtw() postponed items. The finally block clears dqhp and
			// schedules a replacement task, so any remaining senders are served by a new task.
			int limit = source.ervz().emtw();
			for (int i = 0; i < limit && ConsumeOnePostponed(); i++)
			{
			}
		}
		catch (Exception ex)
		{
			CompleteCore(ex, true, false);
		}
		finally
		{
			lock (GetLock())
			{
				boundingState.dqhp = null;
				ScheduleDrain(true);
				CompleteIfPossible();
			}
		}
	}

	private bool ConsumeOnePostponed()
	{
		while (true)
		{
			KeyValuePair<IAsyncQueue<T>, ISubscriptionContext> pending;
			lock (GetLock())
			{
				if (decliningPermanently)
				{
					return false;
				}
				if (!boundingState.faez())
				{
					return false;
				}
				if (!boundingState.aqeq.ayjk(out pending))
				{
					return false;
				}
				// The slot is reserved under the lock before Take is called outside it, so
				// concurrent offers cannot overfill the capacity. If the item is not consumed, the
				// reservation is returned and the next postponed sender is tried.
				boundingState.faey++;
			}
			bool consumed = false;
			try
			{
				T item = pending.Key.Take(pending.Value, this, out consumed);
				if (consumed)
				{
					source.ervs(item);
					return true;
				}
			}
			finally
			{
				if (!consumed)
				{
					lock (GetLock())
					{
						boundingState.faey--;
					}
				}
			}
		}
	}

	private void CompleteIfPossible()
	{
		// completionReserved ensures the helper is completed only once. While a drain task exists,
		// completion waits for that task's finally block to call this again.
		if (decliningPermanently && !completionReserved)
		{
			if (boundingState == null || boundingState.dqhp == null)
			{
				completionReserved = true;
				// Postponed senders still waiting are handled by FinalizeQueue on a thread-pool
				// task instead of inside the lock.
				if (boundingState != null && boundingState.aqeq.ayjm() > 0)
				{
					Task.Factory.StartNew(new Action<object>(FinalizeQueue), this, CancellationToken.None, AsyncHelpers.CreateOptions(false), TaskScheduler.Default);
					return;
				}
				source.ervy();
			}
		}
	}

	private int GetBufferedCount()
	{
		return source.erwl().erww();
	}

	public override string ToString()
	{
		return AsyncHelpers.DescribeTarget(this, source.ervz());
	}

	private object GetDebuggerDisplay()
	{
		return string.Format(StringTable.cgza(1246176668), AsyncHelpers.DescribeTarget(this, source.ervz()), GetBufferedCount());
	}

	object IValueProducer.Produce()
	{
		return GetDebuggerDisplay();
	}

	private void HandleStartFailure(object state)
	{
		CompleteCore((Exception)state, true, true);
	}

	private static void HandleTaskFault(Task task, object state)
	{
		IAsyncOperation operation = (AsyncQueue<T>)state;
		operation.Fail(task.Exception);
	}

	private static void CompleteFromState(object state)
	{
		((AsyncQueue<T>)state).Complete();
	}

	private static void DrainFromState(object state)
	{
		((AsyncQueue<T>)state).DrainPostponed();
	}

	private static void FinalizeQueue(object state)
	{
		AsyncQueue<T> queue = (AsyncQueue<T>)state;
		List<Exception> exceptions = null;
		if (queue.boundingState != null)
		{
			// Errors raised while processing the leftover postponed entries are gathered and
			// stored on the helper before it is completed.
			AsyncHelpers.ProcessQueue<T>(queue, queue.boundingState.aqeq, ref exceptions);
		}
		if (exceptions != null)
		{
			queue.source.ervv(exceptions);
		}
		queue.source.ervy();
	}

	/// <summary>
	/// Gives read access to the queue's internal state for display. The pending pairs and the
	/// running task come back null when the queue is unbounded.
	/// </summary>
	private sealed class QueueView
	{
		private readonly AsyncQueue<T> queue;
		private readonly SubjectQueue<T>.wbl sourceView;
		public QueueView(AsyncQueue<T> queue)
		{
			this.queue = queue;
			sourceView = queue.source.erwl();
		}
		public IWorkQueue<IAsyncQueue<T>, ISubscriptionContext> GetPendingPairs()
		{
			if (queue.boundingState == null)
			{
				return null;
			}
			return queue.boundingState.aqeq;
		}
		public IEnumerable<T> EnumerateItems()
		{
			return sourceView.erwx();
		}
		public Task GetRunningTask()
		{
			if (queue.boundingState == null)
			{
				return null;
			}
			return queue.boundingState.dqhp;
		}
		public Task GetCompletionTask()
		{
			return sourceView.erwy();
		}
		public IFormatSource GetScheduler()
		{
			return sourceView.erwz();
		}
		public bool IsCompleted()
		{
			return queue.decliningPermanently;
		}
		public bool HasPendingWork()
		{
			return sourceView.erxa();
		}
		public int GetProcessingCount()
		{
			return AsyncHelpers.GetTaskId(queue);
		}
		public IOutputSink<T> GetBuffer()
		{
			return sourceView.erxb();
		}
		public ISubscription<T> GetItemSink()
		{
			return sourceView.erxc();
		}
	}
}
