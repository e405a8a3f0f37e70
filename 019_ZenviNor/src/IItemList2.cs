/*
 * List of rqj items that adds a fixed-size check, an add for visitables, and next-item access.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IItemList2 : IList<rqj>, ICollection<rqj>, IEnumerable<rqj>, IEnumerable
{
	bool GetIsFixedSize();

	void Add13(IVisitable item);

	rqj GetNext();
}
