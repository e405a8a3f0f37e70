/*
 * An attribute with no members, allowed on assemblies, classes and methods.
 */
using System;

[AttributeUsage(
	AttributeTargets.Assembly |
	AttributeTargets.Class |
	AttributeTargets.Method)]
internal sealed class MarkerAttribute4 : Attribute
{
	public MarkerAttribute4()
	{
	}
}
