/*
 * Declares a memberless marker attribute for fields, parameters, properties and return values that
 * overriding members do not inherit.
 */
#pragma warning disable
using System;
using System.Runtime.CompilerServices;

[System.AttributeUsageAttribute(System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class LFM : System.Attribute
{
	public LFM()
	{
	}
}
