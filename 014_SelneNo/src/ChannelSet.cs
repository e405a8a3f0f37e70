/*
 * Reads a style value holding one to four entries, expands it to four channel measures by the
 * usual shorthand repetition, and exposes each channel. A list value (code 2) is scanned entry by
 * entry; entries identical to one shared marker value are dropped and only set a flag, which
 * callers can read or overwrite later.
 */
using System;
using System.Collections.Generic;

internal sealed class ChannelSet : StyleValueBase
{
	private readonly CssMeasure firstChannel;

	private readonly CssMeasure secondChannel;

	private readonly CssMeasure thirdChannel;

	private readonly CssMeasure fourthChannel;

	private bool emptyEntryFlag;

	private ChannelSet(ValueCodeBase value)
		: base(value)
	{
		IList<ValueCodeBase> list = new List<ValueCodeBase>();
		if (value.GetCode() == 2)
		{
			foreach (ValueCodeBase item in (ValueList)(object)value)
			{
				// Reference comparison: only that exact marker instance is skipped, and its
				// presence flips the flag rather than taking a channel slot.
				if ((object)item == (object)CssValues.CssValueSet.aubd)
				{
					emptyEntryFlag = true;
				}
				else
				{
					list.Add(item);
				}
			}
		}
		else
		{
			list.Add(value);
		}
		list = ExpandToFour(list);
		firstChannel = CssLength.Create((ColorData)(object)list[0]);
		secondChannel = CssLength.Create((ColorData)(object)list[1]);
		thirdChannel = CssLength.Create((ColorData)(object)list[2]);
		fourthChannel = CssLength.Create((ColorData)(object)list[3]);
	}

	internal static ChannelSet Create(ValueCodeBase value)
	{
		return new ChannelSet(value);
	}

	/// <summary>
	/// Fills missing slots from earlier ones: [a] gives a,a,a,a; [a,b] gives a,b,a,b; [a,b,c] gives
	/// a,b,c,b; four entries pass unchanged. With zero entries all slots stay null.
	/// </summary>
	private IList<ValueCodeBase> ExpandToFour(IList<ValueCodeBase> values)
	{
		ValueCodeBase[] array = new ValueCodeBase[4];
		// More than four entries makes List.CopyTo throw, since the array holds only four.
		values.CopyTo(array, 0);
		int count = values.Count;
		switch (count)
		{
		case 1:
			array[1] = (array[2] = (array[3] = values[0]));
			break;
		case 2:
			array[2] = values[0];
			array[3] = values[1];
			break;
		case 3:
			array[3] = values[1];
			break;
		}
		return array;
	}

	public CssMeasure GetFirstChannel()
	{
		return firstChannel;
	}

	public CssMeasure GetSecondChannel()
	{
		return secondChannel;
	}

	public CssMeasure GetThirdChannel()
	{
		return thirdChannel;
	}

	public CssMeasure GetFourthChannel()
	{
		return fourthChannel;
	}

	public bool GetEmptyEntryFlag()
	{
		return emptyEntryFlag;
	}

	public void SetEmptyEntryFlag(bool value)
	{
		emptyEntryFlag = value;
	}
}
