/*
 * Plain holder for a name and a list of ValueHolder4 items, read and written through get and set
 * methods.
 */
using System.Collections.Generic;

internal sealed class MailContainer
{
	private string name;

	private List<ValueHolder4> items;

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal List<ValueHolder4> GetItems()
	{
		return items;
	}

	internal void SetItems(List<ValueHolder4> value)
	{
		items = value;
	}
}
