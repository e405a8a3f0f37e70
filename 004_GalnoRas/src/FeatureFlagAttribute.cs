/*
 * Attribute for classes, structs, methods and properties that stores a single on/off flag. The
 * flag is on unless false is passed, and IsEnabled reads it back.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class FeatureFlagAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool enabled;

	public FeatureFlagAttribute(bool isEnabled = true)
	{
		SetEnabled(isEnabled);
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	private void SetEnabled(bool value)
	{
		enabled = value;
	}
}
