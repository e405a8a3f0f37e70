/*
 * Converts line patterns to and from names stored in ResourceStrings2, one resource string per
 * enum member across nine members from Empty to DotDotDash. Encode picks the name by switch.
 * TryParse checks the same strings in the same order, so Encode output parses back to its member
 * as long as lowercasing leaves it unchanged.
 */
using System;

internal sealed class PenModeNameConverter : EnumConverterBase<DwfWhipAttributeLinePattern>
{
	/// <summary>
	/// An enum value outside the nine listed cases, such as a cast integer, reaches the default and
	/// throws ArgumentException with the shared message string.
	/// </summary>
	public override string Encode(DwfWhipAttributeLinePattern value)
	{
		switch (value)
		{
			case DwfWhipAttributeLinePattern.Empty:
				return ResourceStrings2.GetString(-923434261);
			case DwfWhipAttributeLinePattern.Solid:
				return ResourceStrings2.GetString(-923518071);
			case DwfWhipAttributeLinePattern.Dots:
				return ResourceStrings2.GetString(-923518105);
			case DwfWhipAttributeLinePattern.Grid:
				return ResourceStrings2.GetString(-923518093);
			case DwfWhipAttributeLinePattern.Dash:
				return ResourceStrings2.GetString(-923518133);
			case DwfWhipAttributeLinePattern.DashDash:
				return ResourceStrings2.GetString(-923518120);
			case DwfWhipAttributeLinePattern.DashDashDot:
				return ResourceStrings2.GetString(-923518145);
			case DwfWhipAttributeLinePattern.Dot:
				return ResourceStrings2.GetString(-923518185);
			case DwfWhipAttributeLinePattern.DotDotDash:
				return ResourceStrings2.GetString(-923518183);
			default:
				throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	/// <summary>
	/// The input is lowercased with the current culture and compared in turn against each name. A
	/// null value throws on ToLower, and a name that matches none throws ArgumentException rather
	/// than returning false, so a return always carries true.
	/// </summary>
	public override bool TryParse(string value, out DwfWhipAttributeLinePattern result)
	{
		string name = value.ToLower();
		if (name == ResourceStrings2.GetString(-923434261))
			result = DwfWhipAttributeLinePattern.Empty;
		else if (name == ResourceStrings2.GetString(-923518071))
			result = DwfWhipAttributeLinePattern.Solid;
		else if (name == ResourceStrings2.GetString(-923518105))
			result = DwfWhipAttributeLinePattern.Dots;
		else if (name == ResourceStrings2.GetString(-923518093))
			result = DwfWhipAttributeLinePattern.Grid;
		else if (name == ResourceStrings2.GetString(-923518133))
			result = DwfWhipAttributeLinePattern.Dash;
		else if (name == ResourceStrings2.GetString(-923518120))
			result = DwfWhipAttributeLinePattern.DashDash;
		else if (name == ResourceStrings2.GetString(-923518145))
			result = DwfWhipAttributeLinePattern.DashDashDot;
		else if (name == ResourceStrings2.GetString(-923518185))
			result = DwfWhipAttributeLinePattern.Dot;
		else if (name == ResourceStrings2.GetString(-923518183))
			result = DwfWhipAttributeLinePattern.DotDotDash;
		else
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		return true;
	}
}
