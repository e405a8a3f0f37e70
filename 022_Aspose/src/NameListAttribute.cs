/*
 * Attribute that stores one, two or three names in a new array on each constructor call. The
 * public Names setter can later replace that array, including with null.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class NameListAttribute : Attribute
{
	private string[] names;

	public NameListAttribute(string aName)
	{
		Names = new string[1] { aName };
	}

	public NameListAttribute(string aName1, string aName2)
	{
		Names = new string[2] { aName1, aName2 };
	}

	public NameListAttribute(string aName1, string aName2, string aName3)
	{
		Names = new string[3] { aName1, aName2, aName3 };
	}

	public string[] Names
	{
		get
		{
			return names;
		}
		set
		{
			names = value;
		}
	}
}
