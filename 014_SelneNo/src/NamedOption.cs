/*
 * Pairs a required name with an enabled flag. Both are fixed at construction because their setters
 * are private, and a null name throws ArgumentNullException.
 */
using System;

internal sealed class NamedOption
{
	private string name;

	private bool enabled;

	internal NamedOption(string name, bool enabled)
	{
		if (name == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523554969));
		}
		SetName(name);
		SetEnabled(enabled);
	}

	internal string GetName()
	{
		return name;
	}

	private void SetName(string value)
	{
		name = value;
	}

	internal bool IsEnabled()
	{
		return enabled;
	}

	private void SetEnabled(bool value)
	{
		enabled = value;
	}
}
