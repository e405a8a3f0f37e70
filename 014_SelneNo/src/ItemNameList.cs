/*
 * Wraps a value that must be an OptionList and stores each item's string value, in order, with
 * each item cast to LineStyleBase.
 */
using System.Collections.Generic;

internal sealed class ItemNameList : ValueNodeBase
{
    private IList<string> names;

    private ItemNameList(ValueBase primary)
        : base(primary)
	{
		names = new List<string>();
		foreach (ValueBase item in (OptionList)primary)
		{
			names.Add(((LineStyleBase)item).GetStringValue());
		}
	}

	internal static ItemNameList Create(ValueBase primary)
	{
		return new ItemNameList(primary);
	}

	public IList<string> GetNames()
	{
		return names;
	}
}
