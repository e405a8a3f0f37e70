/*
 * Index cursor whose index starts at -1 and moves forward on each IsBusy call until the subclass's
 * IsFinished reports true.
 */
using System.Diagnostics.CodeAnalysis;

internal abstract class CounterCursor : IActivatable
{
	private int index;

	protected abstract bool IsFinished();

	protected CounterCursor()
	{
		SetIndex(-1);
	}

	bool IActivatable.IsReady()
	{
		return true;
	}

	void IActivatable.Activate()
	{
		SetIndex(-1);
	}

	/// <summary>
	/// Once finished, returns false without advancing the index.
	/// </summary>
	bool IActivatable.IsBusy()
	{
		if (IsFinished())
		{
			return false;
		}
		int value = GetIndex();
		SetIndex(value + 1);
		return !IsFinished();
	}

	protected int GetIndex()
	{
		return index;
	}

	private void SetIndex(int value)
	{
		index = value;
	}
}
