/*
 * Contravariant predicate over T that also requires ICloneable's Clone, so an IFilter<object> can
 * be used where an IFilter<string> is expected.
 */
using System;

internal interface IFilter<in T> : ICloneable
{
	bool Accepts(T item);
}
