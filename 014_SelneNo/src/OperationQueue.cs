/*
 * Holds layout items in first-in, first-out order for the page builder and hands out clip regions
 * built from them.
 */
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed class OperationQueue
{
	protected PageBuilder builder;

	protected Queue items = new Queue();

	public OperationQueue(PageBuilder a)
	{
		builder = a;
	}

	public bool IsEmpty()
	{
		return items.Count == 0;
	}

	public void Enqueue(LayoutItem a)
	{
		items.Enqueue(a);
	}

	public LayoutItem Dequeue()
	{
		return (LayoutItem)items.Dequeue();
	}

	public SizedPageCollection NextClipRegion()
	{
		SizedPageCollection val = builder.CloneLayout();
		ContentSplitter val2 = builder.GetDocument();
		// Items are removed only once placed, so the first item that does not fit stays queued for
		// the next region.
		while (items.Count > 0 && val2.TryPlaceItem(val, (LayoutItem)items.Peek()))
		{
			Dequeue();
		}
		// A DefaultItem that does not fit is dropped so it cannot block every later region.
		if (items.Count > 0 && items.Peek() is DefaultItem)
		{
			Dequeue();
		}
		if (val.qov() <= 0)
		{
			return null;
		}
		return val;
	}
}
