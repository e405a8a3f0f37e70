/*
 * Marker attribute for fields and properties that stores no values.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
internal sealed class KCv : Attribute
{
	public KCv()
	{
	}
}
