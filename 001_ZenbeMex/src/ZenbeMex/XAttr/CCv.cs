/*
 * Marker attribute without data for fields, methods and properties.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class CCv : Attribute
{
	public CCv()
	{
	}
}
