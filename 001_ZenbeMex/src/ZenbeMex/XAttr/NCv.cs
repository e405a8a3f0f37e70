/*
 * Marker attribute for fields, methods and properties with no stored data.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class NCv : Attribute
{
	public NCv()
	{
	}
}
