/*
 * Marker attribute without data that applies only to methods and properties.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class CCl : Attribute
{
	public CCl()
	{
	}
}
