/*
 * Joins three input targets into one source of Tuple values. Each hti target shares the orv state,
 * which calls PublishTuple to take one value from each target and post the tuple to source. The
 * wbj source handles linking, buffering and output. Completion flows from the inputs to the
 * output: once all three input tasks finish, OnAllCompleted completes the source. A faulted source
 * goes back through alhe, which records the exception and completes the inputs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TupleSubject<T0, T1, T2> : IFilterableList<Tuple<T0, T1, T2>>, IEntryStore<Tuple<T0, T1, T2>>, IAsyncCompletion, IDescribable
{
	/// <summary>
	/// Debugger view that exposes the subject's state, buffered tuples and the three input targets.
	/// </summary>
	private sealed class SubjectView
	{
		private readonly TupleSubject<T0, T1, T2> subject;

		private readonly wbj<Tuple<T0, T1, T2>>.wbl debugInfo;

		public SubjectView(TupleSubject<T0, T1, T2> owner)
		{
			subject = owner;
			debugInfo = owner.source.erwl();
		}

		public IEnumerable<Tuple<T0, T1, T2>> GetValues()
		{
			return debugInfo.erwx();
		}

		public long GetSequence()
		{
			return subject.state.dfkn;
		}

		public Task GetFaultTask()
		{
			return subject.state.dfkl;
		}

		public Task GetCompletionTask()
		{
			return debugInfo.erwy();
		}

		public mor GetOptions()
		{
			return (mor)(object)debugInfo.erwz();
		}

		public bool IsCompleted()
		{
			return subject.state.dfkk;
		}

		public bool HasPending()
		{
			return debugInfo.erxa();
		}

		public int GetIdentity()
		{
			return AsyncHelper.cfuk((IAsyncCompletion)subject);
		}

		public IEntryKey<T0> GetFirstChannel()
		{
			return subject.first;
		}

		public IEntryKey<T1> GetSecondChannel()
		{
			return subject.second;
		}

		public IEntryKey<T2> GetThirdChannel()
		{
			return subject.third;
		}

		public EntryCache<Tuple<T0, T1, T2>> GetBuffer()
		{
			return debugInfo.erxb();
		}

		public IEntryKey<Tuple<T0, T1, T2>> GetStream()
		{
			return debugInfo.erxc();
		}
	}

	private readonly orv state;

	private readonly wbj<Tuple<T0, T1, T2>> source;

	private readonly hti<T0> first;

	private readonly hti<T1> second;

	private readonly hti<T2> third;

	public TupleSubject()
		: this(mor.cvqk)
	{
	}

	public TupleSubject(mor options)
	{
		if (options == null)
		{
			// Null options throw. The options actually used are those returned by cvqn().
			throw new ArgumentNullException(StringTable.cgza(1246173442));
		}
		options = options.cvqn();
		Action<IEntryStore<Tuple<T0, T1, T2>>, int> valueCallback = null;
		// A count callback is installed only when emtx() is positive; it forwards the count to
		// state.dfkp.
		if (options.emtx() > 0)
		{
			valueCallback = delegate(IEntryStore<Tuple<T0, T1, T2>> store, int count)
			{
				((TupleSubject<T0, T1, T2>)store).state.dfkp(count);
			};
		}
		source = new wbj<Tuple<T0, T1, T2>>(this, options, delegate(IEntryStore<Tuple<T0, T1, T2>> store)
		{
			((TupleSubject<T0, T1, T2>)store).state.dfkq();
		}, valueCallback, null);
		// The array is given to orv before the three targets are created, then filled in order.
		aua[] targets = new aua[3];
		state = new orv(this, targets, PublishTuple, OnFault, options);
		first = new hti<T0>(state);
		targets[0] = first;
		second = new hti<T1>(state);
		targets[1] = second;
		third = new hti<T2>(state);
		targets[2] = third;
		// When all three input tasks finish, the output source is completed.
		Task.Factory.ContinueWhenAll(new Task[3] { first.buxo(), second.buxo(), third.buxo() }, OnAllCompleted, CancellationToken.None, AsyncHelper.cfuk(TaskContinuationOptions.None), TaskScheduler.Default);
		// Runs only if the source's completion faults, and passes that exception to alhe.
		source.ervo().ContinueWith(delegate(Task task, object owner)
		{
			((IAsyncCompletion)(TupleSubject<T0, T1, T2>)owner).alhe(task.Exception);
		}, this, CancellationToken.None, AsyncHelper.cfuk(TaskContinuationOptions.None) | TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
		// Registers a callback, tied to emtu() and the source's completion, that calls state.dfkq.
		AsyncHelper.cfuk(options.emtu(), source.ervo(), delegate(object owner)
		{
			((TupleSubject<T0, T1, T2>)owner).state.dfkq();
		}, (object)this);
		CacheTrace trace = CacheTrace.elne;
		if (trace.IsEnabled())
		{
			trace.elnf(this, (RunContext)(object)options);
		}
	}

	public IDisposable Subscribe(IEntryKey<Tuple<T0, T1, T2>> target, CacheOptions linkOptions)
	{
		return source.ervk(target, linkOptions);
	}

	public bool TryFind2(Predicate<Tuple<T0, T1, T2>> filter, [NotNullWhen(true)] out Tuple<T0, T1, T2> item)
	{
		return source.ervp(filter, out item);
	}

	public bool TryGetList([NotNullWhen(true)] out IList<Tuple<T0, T1, T2>> items)
	{
		return source.ervq(out items);
	}

	public int GetObserverCount()
	{
		return source.ervr();
	}

	[SpecialName]
	public Task Completion()
	{
		return source.ervo();
	}

	public void Complete()
	{
		// Completing the subject means completing each of the three inputs; the output follows
		// through the ContinueWhenAll link.
		first.afpy(null, false, false);
		second.afpy(null, false, false);
		third.afpy(null, false, false);
	}

	void IAsyncCompletion.alhe(Exception exception)
	{
		if (exception == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246173439));
		}
		// Under the state lock, the exception is recorded only while dfkk is false, so a fault
		// arriving after that is not stored. The inputs are completed in either case.
		lock (state.dfkp())
		{
			if (!state.dfkk)
			{
				state.dfkg(exception);
			}
		}
		Complete();
	}

	public IEntryKey<T0> GetFirst()
	{
		return first;
	}

	public IEntryKey<T1> GetSecond()
	{
		return second;
	}

	public IEntryKey<T2> GetThird()
	{
		return third;
	}

	Tuple<T0, T1, T2> IEntryStore<Tuple<T0, T1, T2>>.arnl(qcw header, IEntryKey<Tuple<T0, T1, T2>> target, out bool consumed)
	{
		return source.ervl(header, target, out consumed);
	}

	bool IEntryStore<Tuple<T0, T1, T2>>.arnm(qcw header, IEntryKey<Tuple<T0, T1, T2>> target)
	{
		return source.ervm(header, target);
	}

	void IEntryStore<Tuple<T0, T1, T2>>.arnn(qcw header, IEntryKey<Tuple<T0, T1, T2>> target)
	{
		source.ervn(header, target);
	}

	private int GetMessageCount()
	{
		return source.erwl().erww();
	}

	public override string ToString()
	{
		return AsyncHelper.cfuk(this, source.ervz());
	}

	private object GetDebuggerDisplay()
	{
		return string.Format(StringTable.cgza(1246173428), AsyncHelper.cfuk(this, source.ervz()), GetMessageCount());
	}

	object IDescribable.cqtt()
	{
		return GetDebuggerDisplay();
	}

	private void PublishTuple()
	{
		// Takes one value from each input with buxk, in order, and posts them as a single tuple.
		source.ervs(Tuple.Create(first.buxk(), second.buxk(), third.buxk()));
	}

	private void OnFault(Exception exception)
	{
		// Sets the flag with a volatile write before faulting the source, so other threads see it.
		Volatile.Write(ref state.dfkm, value: true);
		source.ervu(exception);
	}

	private void OnAllCompleted(Task[] tasks)
	{
		// The finished input tasks are not inspected; the source is completed unconditionally.
		source.ervy();
	}
}
