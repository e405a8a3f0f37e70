/// <summary>
/// Parses a value of one to four parts into four length segments. The constructor flattens an
/// option list, drops the catalog marker bvkg and records its presence in hasEmptyTail.
/// ExpandToFour then fills four slots from the rest, and each slot is converted to a length. A
/// value that is not a list fills all four slots. The segments are fixed after construction;
/// hasEmptyTail can still be changed.
/// </summary>
sealed class QuadSegments : ValueNodeBase
{
	private readonly SizedStyleKey firstSegment;
	private readonly SizedStyleKey secondSegment;
	private readonly SizedStyleKey thirdSegment;
	private readonly SizedStyleKey fourthSegment;
	private bool hasEmptyTail;

	private QuadSegments(ValueBase value) : base(value)
	{
		ValueBase arg;
		global::System.Collections.Generic.IList<ValueBase> subargs = new global::System.Collections.Generic.List<ValueBase>();
		// A value with code 2 is enumerated as an OptionList; any other value is taken as a single
		// part.
		if (value.GetCode() == 2)
		{
			foreach (ValueBase subarg in (OptionList)value)
			{
				arg = subarg;

				if (arg == ValueCatalog.StandardProperties.bvkg)
				{
					hasEmptyTail = true;
					continue;
				}
				subargs.Add(arg);
			}
		}
		else
		{
			subargs.Add(value);
		}
		subargs = ExpandToFour(subargs);
		firstSegment = CssLength.FromCssValue((UnsupportedDataReader)subargs[0]);
		secondSegment = CssLength.FromCssValue((UnsupportedDataReader)subargs[1]);
		thirdSegment = CssLength.FromCssValue((UnsupportedDataReader)subargs[2]);
		fourthSegment = CssLength.FromCssValue((UnsupportedDataReader)subargs[3]);
	}

	internal static QuadSegments Create(ValueBase value)
	{
		return new(value);
	}

	/// <summary>
	/// Fills four slots the way one to four corner values are repeated: (a) -&gt; a a a a, (a b)
	/// -&gt; a b a b, (a b c) -&gt; a b c b. Four or more keep their first four.
	/// </summary>
	private global::System.Collections.Generic.IList<ValueBase> ExpandToFour(global::System.Collections.Generic.IList<ValueBase> args)
	{
		ValueBase arg;
		var subargs = new ValueBase[4];
		// Copies up to four values; with more than four, the extras are ignored.
		for (int i = 0; i < args.Count && i < subargs.Length; i++)
		{
			subargs[i] = args[i];
		}
		// An empty list matches no case and leaves all four slots null.
		switch (args.Count)
		{
			case 1:
				arg = args[0];
				subargs[3] = subargs[2] = subargs[1] = subargs[0] = arg;
				break;
			case 2:
				subargs[2] = args[0];
				subargs[3] = args[1];
				break;
			case 3:
				// With three values the fourth slot repeats the second; e.g. (1 2 3) gives 1 2 3
				// 2.
				subargs[3] = args[1];
				break;
			default:
				break;
		}
		return subargs;
	}

	public SizedStyleKey FirstSegment()
	{
		return firstSegment;
	}

	public SizedStyleKey SecondSegment()
	{
		return secondSegment;
	}

	public SizedStyleKey ThirdSegment()
	{
		return thirdSegment;
	}

	public SizedStyleKey FourthSegment()
	{
		return fourthSegment;
	}

	public bool HasEmptyTail()
	{
		return hasEmptyTail;
	}

	public void SetHasEmptyTail(bool value)
	{
		hasEmptyTail = value;
	}
}
