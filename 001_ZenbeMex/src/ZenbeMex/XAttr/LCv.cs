/*
 * Class-only marker attribute with no constructor arguments and no state.
 */
using System;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class LCv : Attribute
{
	public LCv()
	{
	}
}
