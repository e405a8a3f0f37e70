/*
 * Method-only marker attribute with no fields.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Method)]
internal sealed class hCv : Attribute
{
	public hCv()
	{
	}
}
