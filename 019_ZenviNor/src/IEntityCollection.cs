/*
 * Enumerable named items that can be counted, indexed by unsigned position or looked up by name.
 */
using System.Collections.Generic;

internal interface IEntityCollection : IEnumerable<INamedItem> {

	uint Count();

	INamedItem this[uint index] {
		get;
	}

	INamedItem FindByName(string name);
}
