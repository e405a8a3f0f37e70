/*
 * Produces a collection, using an equality helper that the caller supplies.
 */
using System.Collections;
using System.Collections.Generic;

internal interface ICollectionProvider
{
	ICollection GetCollection(IEqualityHelper helper);
}
