/// <summary>
/// Inclusive integer range with a separate empty flag; Empty is the default value with that flag
/// set, so a range 0..0 built by hand is not empty. Intersect returns Empty when either side is
/// empty or they do not overlap, otherwise the overlap. Union merges overlapping or nested ranges
/// into one and otherwise returns both, lower start first; touching ranges such as 1..3 and 4..6
/// stay separate. Subtract returns the remaining pieces: 0..10 minus 3..5 gives 0..2 and 6..10, and
/// a fully covered range gives Empty.
/// </summary>
internal struct IntRange2
{
	internal static IntRange2 Empty;

	internal int Start;

	internal int End;

	private bool isEmpty;

	internal bool IsEmpty()
	{
		return isEmpty;
	}

	private void SetEmpty(bool value)
	{
		isEmpty = value;
	}

	internal IntRange2 Intersect(IntRange2 b)
	{
		if (IsEmpty() || b.IsEmpty())
		{
			return Empty;
		}
		if (Start > b.End || End < b.Start)
		{
			return Empty;
		}
		int start = ((Start > b.Start) ? Start : b.Start);
		int end = ((End < b.End) ? End : b.End);
		return new IntRange2
		{
			Start = start,
			End = end
		};
	}

	internal IntRange2[] Union(IntRange2 b)
	{
		if (IsEmpty())
		{
			return new IntRange2[1] { b };
		}
		if (b.IsEmpty())
		{
			return new IntRange2[1] { this };
		}
		if (Start < b.Start && b.Start <= End && End <= b.End)
		{
			return new IntRange2[1]
			{
				new IntRange2
				{
					Start = Start,
					End = b.End
				}
			};
		}
		if (b.Start <= Start && Start <= b.End && b.End < End)
		{
			return new IntRange2[1]
			{
				new IntRange2
				{
					Start = b.Start,
					End = End
				}
			};
		}
		if (Start <= b.Start && b.End <= End)
		{
			return new IntRange2[1] { this };
		}
		if (b.Start <= Start && End <= b.End)
		{
			return new IntRange2[1] { b };
		}
		if (b.Start < Start)
		{
			return new IntRange2[2] { b, this };
		}
		return new IntRange2[2] { this, b };
	}

	internal IntRange2[] Subtract(IntRange2 b)
	{
		if (IsEmpty())
		{
			return new IntRange2[1] { Empty };
		}
		if (b.IsEmpty())
		{
			return new IntRange2[1] { this };
		}
		if (Start < b.Start && b.Start <= End && End <= b.End)
		{
			return new IntRange2[1]
			{
				new IntRange2
				{
					Start = Start,
					End = b.Start - 1
				}
			};
		}
		if (b.Start <= Start && Start <= b.End && b.End < End)
		{
			return new IntRange2[1]
			{
				new IntRange2
				{
					Start = b.End + 1,
					End = End
				}
			};
		}
		if (b.Start <= Start && End <= b.End)
		{
			return new IntRange2[1] { Empty };
		}
		if (Start < b.Start && b.End < End)
		{
			return new IntRange2[2]
			{
				new IntRange2
				{
					Start = Start,
					End = b.Start - 1
				},
				new IntRange2
				{
					Start = b.End + 1,
					End = End
				}
			};
		}
		return new IntRange2[1] { this };
	}

	static IntRange2()
	{
		IntRange2 empty = default(IntRange2);
		empty.SetEmpty(true);
		Empty = empty;
	}
}
