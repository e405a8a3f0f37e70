/*
 * Contravariant, cloneable predicate, so an IAcceptor2 of a base type also serves for derived
 * items.
 */
using System;

internal interface IAcceptor2<in T> : ICloneable
{
    bool Accept(T item);
}
