/*
 * A list of INodeBase whose Clone returns a new list holding the same elements, in order.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class OgList : List<INodeBase>, ICloneable
{
	public OgList()
	{
	}

	public object Clone()
	{
		OgList copy = new OgList();
		foreach (INodeBase item in this)
		{
			copy.Add(item);
		}
		return copy;
	}
}
