/*
 * Class-only marker attribute whose optional bool argument is accepted but not stored.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class GCl : Attribute
{
	public GCl(bool value = true)
	{
	}
}
