/// <summary>
/// Forwards cursor calls to the inner cursor; only the Find methods add logic.
/// </summary>
internal sealed class ForwardingMapper : ICursorOps
{
	private ICursorOps inner;

	public ForwardingMapper(ICursorOps A_0)
	{
		this.inner = A_0;
	}

	public void Move(int int_0, int int_1)
	{
		this.inner.Move(int_0, int_1);
	}

	public Cell2 Current()
	{
		return this.inner.Current();
	}

	public bool Seek(Cell2 com_0, bool bool_0)
	{
		return this.inner.Seek(com_0, bool_0);
	}

	public bool Peek(Cell2 com_0, bool bool_0)
	{
		return this.inner.Peek(com_0, bool_0);
	}

	public Cell2 Find(Cell2 com_0, EvalContext dbp_0, bool bool_0)
	{
		// Checked before and after the conversion, so the conversion runs only when needed.
		if (com_0.xag())
		{
			return this.inner.Find(com_0, dbp_0, bool_0);
		}
		com_0 = com_0.pef(dbp_0);
		if (com_0.xag())
		{
			return this.inner.Find(com_0, dbp_0, bool_0);
		}
		ICursor cursor = com_0.pee(dbp_0, CellFlags.Expanded);
		Cell2 result = ArrayViewFactory.FindElement(cursor, this.inner, dbp_0, bool_0, true);
		((ComponentBase)cursor).SetFlag(true);
		return result;
	}

	public Cell2 FindFrom(Cell2 com_0, EvalContext dbp_0, bool bool_0, int int_0)
	{
		if (com_0.xag())
		{
			return this.inner.FindFrom(com_0, dbp_0, bool_0, int_0);
		}
		com_0 = com_0.pef(dbp_0);
		if (com_0.xag())
		{
			return this.inner.FindFrom(com_0, dbp_0, bool_0, int_0);
		}
		ICursor cursor = com_0.pee(dbp_0, CellFlags.Expanded);
		int num = 0;
		// Runs at least once even when the count is zero or negative.
		do
		{
			com_0 = ArrayViewFactory.FindElement(cursor, this.inner, dbp_0, bool_0, true);
			if (com_0 != null && com_0.shf())
			{
				((ComponentBase)cursor).SetFlag(true);
				return com_0;
			}
			num++;
		}
		while (num < int_0);
		((ComponentBase)cursor).SetFlag(true);
		// Returned when no attempt gives a match that passes the check.
		return BoolValue.ayqx;
	}
}
