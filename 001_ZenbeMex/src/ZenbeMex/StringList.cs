/*
 * Pairs a string array with a key. The array constructor rejects a null array, and the
 * single-value constructor wraps its value, null included, in a one-element array. GetValues
 * returns the stored array itself.
 */
using System;
namespace ZenbeMex;

internal sealed class StringList
{
	private readonly string[] values;

	private readonly string key;

	internal StringList(string[] values, string key)
	{
		if (values == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076667044));
		}
		this.values = values;
		this.key = key;
	}

	internal StringList(string value, string key)
	{
		values = new string[1] { value };
		this.key = key;
	}

	internal string[] GetValues()
	{
		return values;
	}

	internal string GetKey()
	{
		return key;
	}
}
