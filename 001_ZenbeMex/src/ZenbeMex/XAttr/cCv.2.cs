/*
 * Marker attribute with no data, usable on classes, structs, interfaces, fields, methods and
 * properties.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct)]
internal sealed class cCv : Attribute
{
	public cCv()
	{
	}
}
