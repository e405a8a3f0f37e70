/// <summary>
/// Holds a list with a cursor that starts at -1 (no current item), is advanced by T and is set by
/// M, n and K. b inserts before the current item and bumps the cursor, so that item stays current;
/// m inserts after it. On an empty list, both only append and leave the cursor unchanged. c removes
/// the current item and steps back when the cursor falls off the end, so removing the last item
/// leaves -1.
/// </summary>
internal sealed class yUQ<T0>
{
	private readonly System.Collections.Generic.List<T0> items = new System.Collections.Generic.List<T0>();

	private int current = -1;

	public yUQ()
	{
	}

	internal void b(T0 item)
	{
		if (items.Count == 0)
		{
			O(item);
		}
		else
		{
			EnsureCurrent();
			items.Insert(current, item);
			current++;
		}
	}

	internal void m(T0 item)
	{
		if (items.Count == 0)
		{
			O(item);
		}
		else if (current == items.Count - 1)
		{
			EnsureCurrent();
			O(item);
		}
		else
		{
			EnsureCurrent();
			items.Insert(current + 1, item);
		}
	}

	internal void O(T0 item)
	{
		items.Add(item);
	}

	internal void c()
	{
		EnsureCurrent();
		items.RemoveAt(current);
		if (current > items.Count - 1)
		{
			current--;
		}
	}

	internal int u()
	{
		return current;
	}

	internal int g()
	{
		return items.Count;
	}

	internal T0 e()
	{
		EnsureCurrent();
		return items[current];
	}

	[System.Runtime.CompilerServices.IndexerName("d")]
	internal T0 this[int index]
	{
		get
		{
			return items[index];
		}
	}

	internal yUQ<T0> Y()
	{
		// MemberwiseClone copies the list reference, so the clone shares its items but moves its
		// own cursor.
		return (yUQ<T0>)MemberwiseClone();
	}

	internal void t()
	{
		current = -1;
	}

	internal void M(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			throw new System.ArgumentOutOfRangeException(YFP.O(-745697013));
		}
		current = index;
	}

	internal void n()
	{
		if (items.Count == 0)
		{
			throw new System.InvalidOperationException(YFP.O(-745695490));
		}
		M(0);
	}

	internal bool T()
	{
		if (items.Count == 0 || current >= items.Count)
		{
			return false;
		}
		current++;
		return current < items.Count;
	}

	internal bool K(T0 item)
	{
		int num = items.IndexOf(item);
		if (num == -1)
		{
			return false;
		}
		current = num;
		return true;
	}

	private void EnsureCurrent()
	{
		if (current < 0 || current >= items.Count)
		{
			throw new System.InvalidOperationException(YFP.O(-745697097));
		}
	}
}
