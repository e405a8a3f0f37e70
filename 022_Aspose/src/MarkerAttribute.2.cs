/*
 * Attribute with no members, marked with itself.
 */
using System;

[MarkerAttribute]
internal sealed class MarkerAttribute : Attribute
{
	public MarkerAttribute()
	{
	}
}
