/*
 * Makes a new FloatPair whose d() and v() arrays are separate, same-length copies of the source's
 * arrays.
 */
using System;

internal static class FloatPairCloner
{
	public static FloatPair Clone(FloatPair source)
	{
		FloatPair clone = new FloatPair();
		clone.d(new float[source.d().Length]);
		clone.v(new float[source.v().Length]);
		Array.Copy(source.d(), clone.d(), source.d().Length);
		Array.Copy(source.v(), clone.v(), source.v().Length);
		return clone;
	}
}
