/*
 * A list of CadObjectTypeInfo whose Clone builds a new list, adding each element as is, in the
 * same order.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class DbnList : List<CadObjectTypeInfo>, ICloneable
{
	public DbnList()
	{
	}

	public object Clone()
	{
		DbnList copy = new DbnList();
		foreach (CadObjectTypeInfo item in this)
		{
			copy.Add(item);
		}
		return copy;
	}
}
