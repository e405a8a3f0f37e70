/*
 * Holds a fif context and an ArrayList of items with plain accessors; values are stored exactly as
 * given, null included.
 */
using System.Collections;

internal sealed class ExtensionState
{
	internal fif GetContext()
	{
		return this.context;
	}

	internal void SetContext(fif value)
	{
		this.context = value;
	}

	internal ArrayList GetItems()
	{
		return this.items;
	}

	internal void SetItems(ArrayList value)
	{
		this.items = value;
	}

	private fif context;

	private ArrayList items;
}
