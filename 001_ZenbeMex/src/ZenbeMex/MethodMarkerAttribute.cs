/*
 * Marker attribute for methods only; carries no data or behavior.
 */
using System;

namespace ZenbeMex
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class MethodMarkerAttribute : Attribute
	{
	}
}
