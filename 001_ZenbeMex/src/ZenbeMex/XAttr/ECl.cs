/*
 * Marker attribute without data that may be placed only on constructors.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Constructor)]
internal sealed class ECl : Attribute
{
	public ECl()
	{
	}
}
