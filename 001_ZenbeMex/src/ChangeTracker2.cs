/*
 * Chain node that accepts executions satisfied by default until one without a condition is added.
 * After that it refuses any more. Complete applies the chain to the request and clears the pending
 * flag that MarkPending sets.
 */
using System.Collections;

internal sealed class ChangeTracker2 : ChainedNode
{
	private bool mIsPending;
	private bool mHasUnconditionalStep;

	internal ChangeTracker2(DualValueHolder holder, string name) : base(holder, name)
	{
	}

	protected override bool CanAdd(Execution execution)
	{
		return !mHasUnconditionalStep && execution.IsSatisfiedByDefault();
	}

	protected override void OnAdded(Execution execution)
	{
		// The cast requires every added execution to be a ConditionalStep.
		if (((ConditionalStep)execution).HasNoCondition())
			mHasUnconditionalStep = true;
	}

	protected override Execution.ExecutionStatus Complete(CommandRequest request, DualValueHolder holder, IDictionary values, ExecutionState state)
	{
		ApplyToChain(request, values, state);
		mIsPending = false;
		return Execution.ExecutionStatus.Success;
	}

	internal void MarkPending()
	{
		mIsPending = true;
	}

	internal bool IsPending()
	{
		return mIsPending;
	}
}
