/*
 * Stores a name only when it is non-null and non-empty, and reports a rejected name as false.
 */
using System;

internal sealed class NamedElement : NameValidator
{
	internal string GetName()
	{
		return this.name;
	}

	private void SetName(string value)
	{
		this.name = value;
	}

	internal override bool IsValidName(string value)
	{
		bool result;
		try
		{
			// A rejected value leaves any earlier stored name in place.
			bool flag = string.IsNullOrEmpty(value);
			if (flag)
			{
				result = false;
			}
			else
			{
				this.SetName(value);
				result = true;
			}
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}

	private string name;
}
