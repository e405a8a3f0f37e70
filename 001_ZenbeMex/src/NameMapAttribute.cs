using System;

/// <summary>
/// Indicates operations that require separate implementation in derived classes.
/// </summary>
[AttributeUsage(AttributeTargets.Method |
	AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class NameMapAttribute : Attribute
{
	/// <summary>
	/// Format-dependent method/property.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly bool enabled;

	/// <summary>
	/// Name of the method/property.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string[] names;

	/// <summary>
	/// AllowMultiple lets one member carry several of these; a single name is wrapped in a
	/// one-element array.
	/// </summary>
	public NameMapAttribute(bool isAbstract, string methodName)
	{
		enabled = isAbstract;
		names = new[] { methodName };
	}

	/// <summary>
	/// Keeps the given array itself, so later changes by the caller show through GetNames; no names
	/// gives an empty array.
	/// </summary>
	public NameMapAttribute(bool isAbstract, params string[] methodNames)
	{
		enabled = isAbstract;
		names = methodNames;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	/// <summary>Returns method/property name.</summary>
	/// <returns>Method/property name.</returns>
	public string[] GetNames()
	{
		return names;
	}
}
