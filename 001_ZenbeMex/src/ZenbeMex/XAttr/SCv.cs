/*
 * Marker attribute allowed on classes and fields that holds no data.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
internal sealed class SCv : Attribute
{
	public SCv()
	{
	}
}
