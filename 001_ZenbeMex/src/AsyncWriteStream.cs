/*
 * Adapts a PipeWriterBase to a write-only, non-seekable Stream. Every write path (synchronous, APM
 * and task-based) ends in WriteAsync or FlushAsync, which pass the writer's TaskResult through
 * ToTask. ToTask returns a finished task when the result reports done through cnbv(). Otherwise it
 * runs a hand-built async state machine that awaits the result. Disposal completes the writer
 * unless the stream is marked closed.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

internal sealed class AsyncWriteStream : Stream
{
	private readonly PipeWriterBase writer;
	private bool isClosed;

	public AsyncWriteStream(PipeWriterBase writer, bool closed)
	{
		this.writer = writer;
		// Passing true makes Dispose skip completing the writer; SetClosed can change this later.
		this.SetClosed(closed);
	}

	protected override void Dispose(bool disposing)
	{
		if (!this.IsClosed())
		{
			writer.Complete(null);
		}
	}

	internal bool IsClosed()
	{
		return isClosed;
	}

	internal void SetClosed(bool value)
	{
		isClosed = value;
	}

	public override bool CanRead
	{
		get { return false; }
	}

	public override bool CanSeek
	{
		get { return false; }
	}

	public override bool CanWrite
	{
		get { return true; }
	}

	public override long Length
	{
		get { throw new NotSupportedException(); }
	}

	public override long Position
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}

	public override void Flush()
	{
		// Blocks the calling thread until the writer's flush finishes. GetResult throws the task's
		// exception directly instead of wrapping it in an AggregateException.
		FlushAsync(CancellationToken.None).GetAwaiter().GetResult();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}

	public sealed override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
	{
		// The write always runs without a cancellation token, and EndWrite hands the IAsyncResult
		// back to TaskAsyncExtensions.EndAsync.
		return TaskAsyncExtensions.ToAsyncResult(WriteAsync(buffer, offset, count, default(CancellationToken)), callback, state);
	}

	public sealed override void EndWrite(IAsyncResult asyncResult)
	{
		TaskAsyncExtensions.EndAsync(asyncResult);
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		WriteAsync(buffer, offset, count).GetAwaiter().GetResult();
	}

	public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
	{
		if (buffer == null)
		{
			ArgumentGuard2.ersx(ArgNames.buffer);
		}
		// offset and count are not checked here; they go straight into the ArraySpan, which is
		// passed to the writer with the caller's token.
		return ToTask(writer.WriteAsync(new ArraySpan<byte>(buffer, offset, count), cancellationToken));
	}

	public override Task FlushAsync(CancellationToken cancellationToken)
	{
		return ToTask(writer.FlushAsync(cancellationToken));
	}

	private static Task ToTask(TaskResult<TextFlags2> result)
	{
		// No await is needed here. If the IsStrict check on cnby() holds, ArgumentGuard2.ertr() is
		// called before a completed task is returned.
		if (result.cnbv())
		{
			if (result.cnby().IsStrict())
			{
				ArgumentGuard2.ertr();
			}
			return Task.CompletedTask;
		}
		return WriteAndAwaitAsync(result);
	}

	internal static Task WriteAndAwaitAsync(TaskResult<TextFlags2> result)
	{
		// State -1 means not started or resumed, 0 means suspended on an awaiter, and -2 means
		// finished. Start runs the first MoveNext on the caller's thread.
		WriteStateMachine stateMachine = default(WriteStateMachine);
		stateMachine.Builder = AsyncTaskMethodBuilder.Create();
		stateMachine.Source = result;
		stateMachine.State = -1;
		stateMachine.Builder.Start(ref stateMachine);
		return stateMachine.Builder.Task;
	}

	private struct WriteStateMachine : IAsyncStateMachine
	{
		public int State;
		public AsyncTaskMethodBuilder Builder;
		public TaskResult<TextFlags2> Source;
		private fnp<TextFlags2>.ReadAwaiter pendingAwaiter;

		void IAsyncStateMachine.MoveNext()
		{
			try
			{
				fnp<TextFlags2>.ReadAwaiter awaiter;
				if (State != 0)
				{
					// On the first entry the awaiter comes from the result. When bjyp() is false,
					// the awaiter is saved and the builder registers this machine to run MoveNext
					// again once the awaiter signals.
					awaiter = Source.cnca(false).bjyn();
					if (!awaiter.bjyp())
					{
						State = 0;
						pendingAwaiter = awaiter;
						Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
						return;
					}
				}
				else
				{
					// On resumption the saved awaiter is restored and the field cleared, so the
					// machine no longer holds it.
					awaiter = pendingAwaiter;
					pendingAwaiter = default(fnp<TextFlags2>.ReadAwaiter);
					State = -1;
				}

				// This is the same IsStrict check as in ToTask, applied to the awaited value.
				if (awaiter.bjyq().IsStrict())
				{
					ArgumentGuard2.ertr();
				}
			}
			catch (Exception exception)
			{
				// Any exception thrown inside the try faults the returned task and does not reach
				// whoever called MoveNext.
				State = -2;
				Builder.SetException(exception);
				return;
			}
			State = -2;
			Builder.SetResult();
		}

		void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
		{
			Builder.SetStateMachine(stateMachine);
		}
	}
}
