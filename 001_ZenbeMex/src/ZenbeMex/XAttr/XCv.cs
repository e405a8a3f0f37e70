/*
 * Marker attribute without data for classes, structs, constructors, methods and properties.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
internal sealed class XCv : Attribute
{
	public XCv()
	{
	}
}
