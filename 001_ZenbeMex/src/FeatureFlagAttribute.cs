using System;
using System.Diagnostics;

/// <summary>
/// Several instances may be placed on one member.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class FeatureFlagAttribute : Attribute
{
	public FeatureFlagAttribute(bool d, string e)
	{
		this.enabled = d;
		this.names = new string[]
		{
			e
		};
	}

	/// <summary>
	/// The given array is stored as is and returned by GetNames without a copy.
	/// </summary>
	public FeatureFlagAttribute(bool d, params string[] e)
	{
		this.enabled = d;
		this.names = e;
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
