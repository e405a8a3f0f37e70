/*
 * Copies the value from source.cstm() into target.cstm(...) once an optional preceding operation
 * is done. The copy runs immediately if there is no previous operation or it has already
 * completed; otherwise it runs as a continuation of that operation's task.
 */
using System.Threading.Tasks;

internal sealed class ChainedTask : AsyncOperation
{
	private readonly AsyncOperation previous;

	private readonly Resource source;

	private readonly Resource target;

	internal ChainedTask(AsyncOperation previous, Resource source, Resource target)
		: base(source, target)
	{
		this.previous = previous;
		this.source = source;
		this.target = target;
	}

	protected override Task StartTask()
	{
		if (previous == null || previous.IsCompleted())
		{
			CopyValue();
			return Task.CompletedTask;
		}
		// ContinueWith with no options runs the copy however the previous task ended, including
		// when it faulted or was cancelled.
		return previous.GetTask().ContinueWith(OnPreviousCompleted);
	}

	private void CopyValue()
	{
		target.cstm(source.cstm());
	}

	private void OnPreviousCompleted(Task task)
	{
		CopyValue();
	}
}
