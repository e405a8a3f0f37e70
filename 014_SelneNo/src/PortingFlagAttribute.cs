/*
 * Marks a constructor, method or property, at most once and inherited by overrides, with one
 * boolean read from IsEnabled.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
[PortingNote("Autoporter attribute - not needed in java.")]
internal sealed class PortingFlagAttribute : Attribute
{
	public readonly bool IsEnabled;

	public PortingFlagAttribute(bool isEnabled)
	{
		IsEnabled = isEnabled;
	}
}
