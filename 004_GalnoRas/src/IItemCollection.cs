/*
 * Collection of metadata sources that supports enumeration, lookup by name and addition.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IItemCollection
{
	IEnumerable<IMetadataSource> GetItems();

	IMetadataSource FindItem(string name);

	void AddItem(IMetadataSource item);
}
