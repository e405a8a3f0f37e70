/*
 * Maps integer lens codes to Canon RF and RF-S lens names in one static lookup table, with 0
 * mapped to "n/a". Teleconverter variants of a lens take the next consecutive codes, such as 268,
 * 269 and 270. The class derives from EnumValueInterpreter3<int>, and the code here only builds
 * the table and keeps no per-instance state.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CanonLensCatalog : EnumValueInterpreter3<int>
{
	/// <summary>
	/// The table is static readonly, so it is built once when the type initializes and is shared by
	/// every instance. A duplicate key in the collection initializer would make that initialization
	/// throw ArgumentException, so each new entry needs a code that is not already present. Codes
	/// 293, 294 and 301 have no entry, so a lookup for them finds nothing here. The Never attribute
	/// keeps this large table out of debugger variable windows.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> LensNames = new Dictionary<int, string>
	{
		{
			0,
			"n/a"
		},
		{
			257,
			"Canon RF 50mm F1.2L USM"
		},
		{
			258,
			"Canon RF 24-105mm F4L IS USM"
		},
		{
			259,
			"Canon RF 28-70mm F2L USM"
		},
		{
			260,
			"Canon RF 35mm F1.8 MACRO IS STM"
		},
		{
			261,
			"Canon RF 85mm F1.2L USM"
		},
		{
			262,
			"Canon RF 85mm F1.2L USM DS"
		},
		{
			263,
			"Canon RF 24-70mm F2.8L IS USM"
		},
		{
			264,
			"Canon RF 15-35mm F2.8L IS USM"
		},
		{
			265,
			"Canon RF 24-240mm F4-6.3 IS USM"
		},
		{
			266,
			"Canon RF 70-200mm F2.8L IS USM"
		},
		{
			267,
			"Canon RF 85mm F2 MACRO IS STM"
		},
		{
			268,
			"Canon RF 600mm F11 IS STM"
		},
		{
			269,
			"Canon RF 600mm F11 IS STM + RF1.4x"
		},
		{
			270,
			"Canon RF 600mm F11 IS STM + RF2x"
		},
		{
			271,
			"Canon RF 800mm F11 IS STM"
		},
		{
			272,
			"Canon RF 800mm F11 IS STM + RF1.4x"
		},
		{
			273,
			"Canon RF 800mm F11 IS STM + RF2x"
		},
		{
			274,
			"Canon RF 24-105mm F4-7.1 IS STM"
		},
		{
			275,
			"Canon RF 100-500mm F4.5-7.1L IS USM"
		},
		{
			276,
			"Canon RF 100-500mm F4.5-7.1L IS USM + RF1.4x"
		},
		{
			277,
			"Canon RF 100-500mm F4.5-7.1L IS USM + RF2x"
		},
		{
			278,
			"Canon RF 70-200mm F4L IS USM"
		},
		{
			279,
			"Canon RF 100mm F2.8L MACRO IS USM"
		},
		{
			280,
			"Canon RF 50mm F1.8 STM"
		},
		{
			281,
			"Canon RF 14-35mm F4L IS USM"
		},
		{
			282,
			"Canon RF-S 18-45mm F4.5-6.3 IS STM"
		},
		{
			283,
			"Canon RF 100-400mm F5.6-8 IS USM"
		},
		{
			284,
			"Canon RF 100-400mm F5.6-8 IS USM + RF1.4x"
		},
		{
			285,
			"Canon RF 100-400mm F5.6-8 IS USM + RF2x"
		},
		{
			286,
			"Canon RF-S 18-150mm F3.5-6.3 IS STM"
		},
		{
			287,
			"Canon RF 24mm F1.8 MACRO IS STM"
		},
		{
			288,
			"Canon RF 16mm F2.8 STM"
		},
		{
			289,
			"Canon RF 400mm F2.8L IS USM"
		},
		{
			290,
			"Canon RF 400mm F2.8L IS USM + RF1.4x"
		},
		{
			291,
			"Canon RF 400mm F2.8L IS USM + RF2x"
		},
		{
			292,
			"Canon RF 600mm F4L IS USM"
		},
		{
			295,
			"Canon RF 800mm F5.6L IS USM"
		},
		{
			296,
			"Canon RF 800mm F5.6L IS USM + RF1.4x"
		},
		{
			297,
			"Canon RF 800mm F5.6L IS USM + RF2x"
		},
		{
			298,
			"Canon RF 1200mm F8L IS USM"
		},
		{
			299,
			"Canon RF 1200mm F8L IS USM + RF1.4x"
		},
		{
			300,
			"Canon RF 1200mm F8L IS USM + RF2x"
		},
		{
			302,
			"Canon RF 15-30mm F4.5-6.3 IS STM"
		},
		{
			303,
			"Canon RF 135mm F1.8 L IS USM"
		},
		{
			304,
			"Canon RF 24-50mm F4.5-6.3 IS STM"
		},
		{
			305,
			"Canon RF-S 55-210mm F5-7.1 IS STM"
		}
	};
}
