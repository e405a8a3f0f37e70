/*
 * Lists ComplexContainer items for an EntryInput as a read-only collection.
 */
using System.Collections.Generic;

internal interface IItemLister
{
	IReadOnlyCollection<ComplexContainer> ListItems(EntryInput input);
}
