/*
 * Holds a non-null name and an on/off state that are set once in the constructor and only read
 * afterwards.
 */
using System;

internal sealed class NamedFlag
{
	private string _name;
	private bool _enabled;

	internal NamedFlag(string name, bool enabled)
	{
		if (name == null)
			throw new ArgumentNullException(StringResolver.Lookup(-1098466630));

		SetName(name);
		SetEnabled(enabled);
	}

	internal string GetName()
	{
		return _name;
	}

	private void SetName(string name)
	{
		_name = name;
	}

	internal bool IsEnabled()
	{
		return _enabled;
	}

	private void SetEnabled(bool enabled)
	{
		_enabled = enabled;
	}
}
