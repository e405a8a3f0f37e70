/*
 * Holds one ArrayList, read and replaced through the two Items overloads; it starts null.
 */
using System.Collections;

internal sealed class LineList
{
	// Fields
	private ArrayList items;

	// Methods
	internal ArrayList Items()
	{
		return this.items;
	}

	internal void Items(ArrayList items)
	{
		this.items = items;
	}
}
