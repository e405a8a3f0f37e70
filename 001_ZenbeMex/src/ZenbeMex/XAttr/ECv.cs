/*
 * Marker attribute without data that may be placed only on methods.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method)]
internal sealed class ECv : Attribute
{
	public ECv()
	{
	}
}
