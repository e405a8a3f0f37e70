/*
 * Public marker attribute for enums that carries no data and is hidden from COM.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenbeMex.XAttr;

[AttributeUsage(AttributeTargets.Enum)]
[ComVisible(false)]
public sealed class BCv : Attribute
{
	public BCv()
	{
	}
}
