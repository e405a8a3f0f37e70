/*
 * Helpers for enums: a typed list of all values and a guarded parse by name.
 */
using System;

internal static class EnumHelper
{
	internal static TEnum[] GetValues<TEnum>() where TEnum : struct, Enum
	{
		return (TEnum[])Enum.GetValues(typeof(TEnum));
	}

	internal static bool TryParseEnum<TEnum>(string value, out TEnum result) where TEnum : struct, Enum
	{
		// Empty text, text not starting with a letter, and comma lists are rejected, because
		// Enum.TryParse would read those as numbers or flag combinations. '-' and '/' become '_',
		// so "top-left" is tried as "top_left".
		if (value.Length > 0 && char.IsLetter(value[0]) && value.IndexOf(',') < 0)
		{
			value = value.Replace('-', '_');
			value = value.Replace('/', '_');
			return Enum.TryParse<TEnum>(value, out result);
		}
		result = default(TEnum);
		return false;
	}
}
