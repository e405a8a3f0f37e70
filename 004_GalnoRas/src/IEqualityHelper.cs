/*
 * Cloneable helper that provides an Equals2 comparison against any object.
 */
using System;

internal interface IEqualityHelper : ICloneable
{
	bool Equals2(object obj);
}
