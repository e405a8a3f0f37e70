/*
 * Converts interior style values to lowercase words and back. ToText names anything other than
 * Solid or Pattern as hatched. TryParse accepts only solid or pattern, ignoring case and
 * surrounding whitespace.
 */
using System;

internal static class FlagTextConverter
{
	public static string ToText(Orientation3 value)
	{
		bool flag = value == Orientation3.Solid;
		string result;
		if (flag)
		{
			result = "solid";
		}
		else
		{
			bool flag2 = value == Orientation3.Pattern;
			if (flag2)
			{
				result = "pattern";
			}
			else
			{
				result = "hatched";
			}
		}
		return result;
	}

	public static bool TryParse(string text, out Orientation3 value)
	{
		string index = text.ToLower().Trim();
		checked
		{
			if (!(index == "solid"))
			{
				if (!(index == "pattern"))
				{
					// Hatched also ends up here.
					throw new ArgumentException("Unknown interior style spe");
				}
				value = Orientation3.Pattern;
			}
			else
			{
				value = Orientation3.Solid;
			}
			return true;
		}
	}
}
