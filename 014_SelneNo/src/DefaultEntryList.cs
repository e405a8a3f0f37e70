/*
 * Supplies a PartsMatcher with five fixed strings as its parts list.
 */
using System.Collections.Generic;

internal sealed class DefaultEntryList : PartsMatcher
{
	public DefaultEntryList()
	{
		base.parts = new List<string>()
		{
			"GIF87a", "GIF89a", "gsgd", "htgs", "pssa"
		};
	}
}
