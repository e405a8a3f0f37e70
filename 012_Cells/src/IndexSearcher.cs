/// <summary>
/// Steps through and opens ranges over indexes 0 to anol - 1. Stepping forward from the last index
/// gives -anol - 1, and stepping backward from any negative index wraps to anol - 1, so with anol
/// 5: 4 → -6 → 4.
/// </summary>
internal abstract class IndexSearcher : ObjectListBase
{
	public int NextIndex(int index, bool backward)
	{
		if (backward)
		{
			if (index < 0)
			{
				return anol - 1;
			}
			return index - 1;
		}
		if (index == anol - 1)
		{
			return -anol - 1;
		}
		return index + 1;
	}

	public Cursor CreateFullRange(CursorContext context)
	{
		return CreateRange(context, -1, -1, descending: false);
	}

	/// <summary>
	/// A negative start or end leaves that side open: it becomes 0 or anol - 1, with key -1 instead
	/// of a context.mwt lookup.
	/// </summary>
	public Cursor CreateRange(CursorContext context, int start, int end, bool descending)
	{
		int startKey;
		if (start < 0)
		{
			start = 0;
			startKey = -1;
		}
		else
		{
			startKey = context.mwt(start);
		}
		int endKey;
		if (end < 0)
		{
			end = anol - 1;
			endKey = -1;
		}
		else
		{
			endKey = context.mwt(end);
		}
		if (descending)
		{
			return new ForwardResult(context, startKey, start, endKey, end, 1);
		}
		return new CyclicCursor(context, startKey, start, endKey, end, 1);
	}
}
