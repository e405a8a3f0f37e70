/*
 * Marks a method or property, possibly several times, with an on/off flag and one or more names;
 * the mark is not inherited. A single string argument binds to the first constructor, which wraps
 * it in a one-element array, while the params form keeps the caller's array.
 */
using System;

/// <exclude/>
[global::System.AttributeUsage(
	global::System.AttributeTargets.Method | global::System.AttributeTargets.Property,
	Inherited = false,
	AllowMultiple = true)]
internal sealed class FeatureFlagAttribute : Attribute
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly bool _enabled;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string[] _names;

    public FeatureFlagAttribute(
		bool enabled,
		string name)
    {
		_enabled = enabled;
		_names = new [] {name};
	}

	public FeatureFlagAttribute(
		bool enabled,
		params string[] names)
	{
		_enabled = enabled;
		_names = names;
	}

	public bool IsEnabled()
	{
		return _enabled;
	}

	public string[] GetNames()
	{
		return _names;
	}
}
