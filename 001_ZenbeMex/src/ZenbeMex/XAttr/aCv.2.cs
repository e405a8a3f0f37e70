/*
 * Marker attribute without data for classes and methods.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
internal sealed class aCv : Attribute
{
	public aCv()
	{
	}
}
