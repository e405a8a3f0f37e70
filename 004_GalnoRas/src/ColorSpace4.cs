using System.Collections.Generic;
/// <summary>
/// Helpers for getting values of EXIF enum value i32 flag.
/// </summary>
internal sealed class ColorSpace4 : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Keys are raw tag values, and only these five codes carry a label here.
	/// </summary>
	private static readonly Dictionary<int, string> caed = new Dictionary<int, string>
	{
		{ 1, "sRGB" },
		{ 2, "Adobe RGB" },
		{ 0xFFFD, "Wide Gamut RGB" },
		{ 0xFFFE, "ICC Profile" },
		{ 0xFFFF, "Uncalibrated" }
	};
}
