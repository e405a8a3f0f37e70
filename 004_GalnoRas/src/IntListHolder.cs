/*
 * Holds a list of ints that starts empty; the setter stores the given list as it is.
 */
using System.Collections.Generic;

internal sealed class IntListHolder : IIntListProvider
{
	private List<int> indices;

	public IntListHolder()
	{
		SetIndices(new List<int>());
	}

	public List<int> GetIndices()
	{
		return indices;
	}

	public void SetIndices(List<int> value)
	{
		indices = value;
	}
}
