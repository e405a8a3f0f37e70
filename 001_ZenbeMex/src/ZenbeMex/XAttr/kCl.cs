/*
 * Marker attribute without data that applies only to classes.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class kCl : Attribute
{
	public kCl()
	{
	}
}
