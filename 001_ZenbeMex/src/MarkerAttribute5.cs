/*
 * Attribute with no members or arguments, so applying it carries no data.
 */
using System;

internal sealed class MarkerAttribute5 : Attribute
{
	public MarkerAttribute5()
	{
	}
}
