/*
 * Marker attribute without data that applies only to structs.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Struct)]
internal sealed class lCl : Attribute
{
	public lCl()
	{
	}
}
