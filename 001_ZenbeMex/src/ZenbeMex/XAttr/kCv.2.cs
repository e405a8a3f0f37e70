/*
 * Field-only marker attribute whose two constructors both store nothing, including the bool
 * argument.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Field)]
internal sealed class kCv : Attribute
{
	public kCv()
	{
	}

	public kCv(bool value)
	{
	}
}
