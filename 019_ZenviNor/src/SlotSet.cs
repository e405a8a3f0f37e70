/// <summary>
/// Expands a coded value into four CssLength slots, the way box shorthands spread one to four
/// values over four sides. A list with code 2 is filled out by copying earlier items, and any other
/// value is used for all four slots.
/// </summary>
internal sealed class SlotSet : TypedWrapper
{
	private readonly WeightedOwner first;

	private readonly WeightedOwner second;

	private readonly WeightedOwner third;

	private readonly WeightedOwner fourth;

	private SlotSet(CodedValue source)
		: base(source)
	{
		CodedValue[] array;
		if (source.GetCode() == 2)
		{
			array = ExpandValues(source as NodeList);
		}
		else
		{
			array = new CodedValue[4] { source, source, source, source };
		}
		first = CssLength.FromValue((UnsupportedRecordBase)array[0]);
		second = CssLength.FromValue((UnsupportedRecordBase)array[1]);
		third = CssLength.FromValue((UnsupportedRecordBase)array[2]);
		fourth = CssLength.FromValue((UnsupportedRecordBase)array[3]);
	}

	internal static SlotSet Create(CodedValue source)
	{
		return new SlotSet(source);
	}

	private CodedValue[] ExpandValues(NodeList values)
	{
		CodedValue[] array = new CodedValue[4];
		// Items beyond the fourth are ignored, and an empty list leaves all four entries null.
		for (int i = 0; i < values.GetCount() && i < array.Length; i++)
		{
			array[i] = values[i];
		}
		// Tracing the copies: [a] gives a,a,a,a; [a,b] gives a,b,a,b; [a,b,c] gives a,b,c,b; four
		// items are kept as given.
		switch (values.GetCount())
		{
		case 1:
			array[2] = array[0];
			array[1] = array[0];
			array[3] = array[0];
			break;
		case 2:
			array[2] = array[0];
			array[3] = array[1];
			break;
		case 3:
			array[3] = array[1];
			break;
		}
		return array;
	}

	public WeightedOwner FirstSlot()
	{
		return first;
	}

	public WeightedOwner SecondSlot()
	{
		return second;
	}

	public WeightedOwner ThirdSlot()
	{
		return third;
	}

	public WeightedOwner FourthSlot()
	{
		return fourth;
	}
}
