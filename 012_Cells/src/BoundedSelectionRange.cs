/// <summary>
/// A RangeBase that also counts every position inside a second cell range, boundary, as contained,
/// and that trims areas overlapping that boundary before the base logic sees them. The containment
/// checks answer true inside the boundary and otherwise defer to the base. ClipForward and
/// ClipBackward route through ClipArea, which has three outcomes. It drops an area lying wholly
/// inside the boundary, making the clip return true without calling the base. It narrows one edge
/// of the area to just past the boundary and reports the change through StatusRegister. Or it
/// leaves the area as it is.
/// </summary>
internal sealed class BoundedSelectionRange : RangeBase
{
	private readonly CellRange6 boundary;

	/// <summary>
	/// The base offsets are e.bhmg() or e.bhmh(), negated; which one applies depends on whether e
	/// and g share bhlw.
	/// </summary>
	internal BoundedSelectionRange(BinaryReader2 a, EvalContext2 b, CellRange6 e, CellRange6 g, int r) : base(a, b, g, (e.bhlw == g.bhlw) ? 0 : (-e.bhmg()), (e.bhlw == g.bhlw) ? (-e.bhmh()) : 0, r)
	{
		this.boundary = e;
	}

	/// <summary>
	/// g picks the side of e: either a range starting at e.bhlx + 1, or one starting at e.bhlz + 1,
	/// each running to a limit chosen by b.mnh().
	/// </summary>
	internal BoundedSelectionRange(BinaryReader2 a, EvalContext2 b, CellRange6 e, bool g, int r) : base(a, b, g ? CellRange6.bhma(e.bhlx + 1, e.bhly, b.mnh() ? 65535 : 1048575, e.bhlz) : CellRange6.bhma(e.bhlw, e.bhlz + 1, e.bhlx, b.mnh() ? 255 : 16383), g ? (-e.bhmg()) : 0, g ? 0 : (-e.bhmh()), r)
	{
		this.boundary = e;
	}

	protected override bool ContainsPosition(int a, int b)
	{
		// Negative coordinates are replaced by StatusRegister values before the boundary test.
		if (a < 0)
		{
			a = StatusRegister.rqk();
		}
		if (this.boundary.bhma(a))
		{
			if (b < 0)
			{
				b = StatusRegister.rql();
			}
			if (this.boundary.bhmd(b))
			{
				return true;
			}
		}
		return base.ContainsPosition(a, b);
	}

	protected override bool ContainsSpan(AreaToken a)
	{
		if (this.boundary.bhma(a.brjj()))
		{
			if (this.boundary.bhmd(a.brjk()))
			{
				return true;
			}
		}
		return base.ContainsSpan(a);
	}

	protected override bool ClipForward(AreaToken a)
	{
		a = this.ClipArea(a, true);
		return a == null || base.ClipForward(a);
	}

	protected override bool ClipBackward(AreaToken a)
	{
		a = this.ClipArea(a, false);
		return a == null || base.ClipBackward(a);
	}

	private AreaToken ClipArea(AreaToken a, bool b)
	{
		if (this.boundary.bhma(a.brjj()))
		{
			if (this.boundary.bhma(a.brjo()))
			{
				if (this.boundary.bhmd(a.brjk()))
				{
					if (this.boundary.bhmd(a.brjp()))
					{
						return null;
					}
					// An area running from 0 to bajg on this axis is returned untrimmed.
					if (a.brjk() == 0 && a.brjp() == bajg)
					{
						return a;
					}
					StatusRegister.btxu(-StatusRegister.rqj());
					// The new edge sits one step outside the boundary, on the side the area
					// extends toward. With bhly = 5, bhlz = 9, brjk = 7 and brjp = 12, num is 10,
					// and in backward mode without brjn, rqm receives 7 - 10 = -3.
					int num = (a.brjp() < a.brjk()) ? (this.boundary.bhly - 1) : (this.boundary.bhlz + 1);
					if (b || a.brjn())
					{
						StatusRegister.rqh(-1, num, -1, -1);
					}
					else
					{
						StatusRegister.rqm(0, a.brjk() - num, 0, 0);
					}
					return a.brjf(a.brjj(), num, a.brjo(), a.brjp());
				}
				else if (this.boundary.bhmd(a.brjp()))
				{
					if (a.brjk() == 0 && a.brjp() == bajg)
					{
						return a;
					}
					StatusRegister.btxu(-StatusRegister.rqj());
					int num2 = (a.brjp() < a.brjk()) ? (this.boundary.bhlz + 1) : (this.boundary.bhly - 1);
					if (b || a.brjs())
					{
						StatusRegister.rqh(-1, -1, -1, num2);
					}
					else
					{
						StatusRegister.rqm(0, 0, 0, a.brjp() - num2);
					}
					return a.brjf(a.brjj(), a.brjk(), a.brjo(), num2);
				}
			}
			else if (this.boundary.bhmd(a.brjk()))
			{
				if (this.boundary.bhmd(a.brjp()))
				{
					if (a.brjj() == 0 && a.brjo() == bajf)
					{
						return a;
					}
					StatusRegister.btxu(-StatusRegister.rqj());
					int num3 = (a.brjo() < a.brjj()) ? (this.boundary.bhlw - 1) : (this.boundary.bhlx + 1);
					if (b || a.brjm())
					{
						StatusRegister.rqh(num3, -1, -1, -1);
					}
					else
					{
						StatusRegister.rqm(a.brjj() - num3, 0, 0, 0);
					}
					return a.brjf(num3, a.brjk(), a.brjo(), a.brjp());
				}
			}
		}
		else
		{
			// An area spanning 0 to bajf is never trimmed in this branch.
			if (a.brjj() != 0 || a.brjo() != bajf)
			{
				if (this.boundary.bhma(a.brjo()))
				{
					if (this.boundary.bhmd(a.brjk()))
					{
						if (this.boundary.bhmd(a.brjp()))
						{
							StatusRegister.btxu(-StatusRegister.rqj());
							int num4 = (a.brjo() < a.brjj()) ? (this.boundary.bhlx + 1) : (this.boundary.bhlw - 1);
							if (b || a.brjr())
							{
								StatusRegister.rqh(-1, -1, num4, -1);
							}
							else
							{
								StatusRegister.rqm(0, 0, a.brjo() - num4, 0);
							}
							return a.brjf(a.brjj(), a.brjk(), num4, a.brjp());
						}
					}
				}
			}
		}
		// Every other overlap pattern returns the area unchanged.
		return a;
	}
}
