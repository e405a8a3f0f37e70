/*
 * Pairs a non-null label with a boolean flag. Both are set once in the constructor through private
 * setters and can only be read afterwards.
 */
using System;

internal sealed class NameFlagPair
{
	internal NameFlagPair(string xPath, bool isOn)
	{
		// A null label is rejected with ArgumentNullException before any field is set.
		if (xPath == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188227146));
		}
		this.SetLabel(xPath);
		this.SetFlag(isOn);
	}

	internal string GetLabel()
	{
		return this.label;
	}

	private void SetLabel(string value)
	{
		this.label = value;
	}

	internal bool GetFlag()
	{
		return this.flag;
	}

	private void SetFlag(bool value)
	{
		this.flag = value;
	}

	private string label;

	private bool flag;
}
