/*
 * Single-use marker attribute for classes, constructors, methods and properties that holds no
 * data.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
internal sealed class ZCv : Attribute
{
	public ZCv()
	{
	}
}
