/*
 * Marker attribute without data for classes and structs only.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
internal sealed class ZCl : Attribute
{
	public ZCl()
	{
	}
}
