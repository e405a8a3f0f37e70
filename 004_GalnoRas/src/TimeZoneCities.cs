using System.Collections.Generic;

/// <summary>
/// Maps time zone numbers to city names.
/// </summary>
internal sealed class TimeZoneCities : EnumValueInterpreter3<int>
{
	/// <summary>
	/// The dictionary of Enums.
	/// </summary>
	private static readonly Dictionary<int, string> Dictionary = new Dictionary<int, string>
	{
		{ 0, "n/a" }, // Not set.
		{ 1, "Chatham Islands" },
		{ 2, "Wellington" },
		{ 3, "Solomon Islands" },
		{ 4, "Sydney" },
		{ 5, "Adelaide" },
		{ 6, "Tokyo" },
		{ 7, "Hong Kong" },
		{ 8, "Bangkok" },
		{ 9, "Yangon" },
		{ 10, "Dhaka" },
		{ 11, "Kathmandu" },
		{ 12, "Delhi" },
		{ 13, "Karachi" },
		{ 14, "Kabul" },
		{ 15, "Dubai" },
		{ 16, "Tehran" },
		{ 17, "Moscow" },
		{ 18, "Cairo" },
		{ 19, "Paris" },
		{ 20, "London" },
		{ 21, "Azores" },
		{ 22, "Fernando de Noronha" },
		{ 23, "Sao Paulo" },
		{ 24, "Newfoundland" },
		{ 25, "Santiago" },
		{ 26, "Caracas" },
		{ 27, "New York" },
		{ 28, "Chicago" },
		{ 29, "Denver" },
		{ 30, "Los Angeles" },
		{ 31, "Anchorage" },
		{ 32, "Honolulu" },
		{ 33, "Samoa" },
		{ 0x7FFE, "(not set)" },
	};
}
