/*
 * Holds a list of items and a primary number next to the values passed to ResultRecord, whose
 * first argument is always true here. The list is stored by reference, so later changes the caller
 * makes to it are visible here.
 */
using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop;

internal sealed class CandidateSet : ResultRecord
{
	private readonly BigNumber2 primary;

	private readonly IList items;

	[Obsolete]
	public CandidateSet(BigNumber2 first, BigNumber2 second, int size, ArrayList items, BigNumber2 primary)
		: base(true, first, second, size)
	{
		this.items = items;
		this.primary = primary;
	}

	public CandidateSet(BigNumber2 first, BigNumber2 second, int size, IList items, BigNumber2 primary)
		: base(true, first, second, size)
	{
		this.items = items;
		this.primary = primary;
	}

	public BigNumber2 GetPrimary()
	{
		return primary;
	}

	public ArrayList CopyItems()
	{
		// This is a shallow copy, so callers can edit the result without changing the stored list.
		return new ArrayList(items);
	}

	public IList GetItems()
	{
		return items;
	}
}
