/*
 * Returns the DescriptionAttribute text declared on a Stopper or ComponentValueType member, or
 * null when the member has none.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using GalnoRas.Viewer.HtmlCss.Css.Parsing;

internal static class EnumExtensions
{
	public static string GetDescription(this Stopper value)
	{
		// value must be a named member: for an undefined value ToString gives digits, GetMember
		// finds nothing, and the [0] index throws.
		Object[] customAttributes = ((typeof (Stopper)).GetMember(value.ToString())[0])
			.GetCustomAttributes(typeof (DescriptionAttribute), false);
		if(customAttributes.Length > 0)
		{
			return ((DescriptionAttribute)customAttributes[0]).Description;
		}

		return null;
	}
	public static string GetDescription(this ComponentValueType value)
	{
		Object[] customAttributes = ((typeof (ComponentValueType)).GetMember(value.ToString())[0])
			.GetCustomAttributes(typeof (DescriptionAttribute), false);
		if(customAttributes.Length > 0)
		{
			return ((DescriptionAttribute)customAttributes[0]).Description;
		}

		return null;
	}
}
