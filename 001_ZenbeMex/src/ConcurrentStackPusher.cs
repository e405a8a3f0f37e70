/*
 * Collector whose AddItem pushes each item onto the ConcurrentStack held in the cursor's current
 * value, and which reports itself as stack-backed.
 */
using System.Collections.Concurrent;

internal sealed class ConcurrentStackPusher<TStack, TItem> : CollectorBase<TStack, TItem> where TStack : ConcurrentStack<TItem>
{
	protected override void AddItem(in TItem item, ref CursorState e)
	{
		((TStack)e.current.Value).Push(item);
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsStackBacked()
	{
		return true;
	}
}
