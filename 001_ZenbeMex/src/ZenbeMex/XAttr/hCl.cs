/*
 * Marker attribute without data for methods and properties.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class hCl : Attribute
{
	public hCl()
	{
	}
}
