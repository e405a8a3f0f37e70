/*
 * Attribute that tags methods or properties, more than once each if needed, with an enabled flag
 * and one or more names, both read back through plain getters.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class FeatureFlagAttribute : Attribute
{
	public FeatureFlagAttribute(bool enabled, string name)
	{
		this.enabled = enabled;
		this.names = new string[]
		{
			name
		};
	}

	public FeatureFlagAttribute(bool enabled, params string[] names)
	{
		this.enabled = enabled;
		// Stored as passed, so GetNames hands back the caller's own array, and a call with no
		// names gives an empty one.
		this.names = names;
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public string[] GetNames()
	{
		return this.names;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool enabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] names;
}
