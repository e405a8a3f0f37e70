/*
 * Defines a marker attribute with no data that may be placed only on fields.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Field)]
internal sealed class ACv : Attribute
{
	public ACv()
	{
	}
}
