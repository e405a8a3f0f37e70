using System;

/// <summary>
/// Windows GDI pen style bits. The low four bits hold the line style, bits 8 to 11 the end cap,
/// bits 12 to 15 the join, and bits 16 to 19 the pen type.
/// </summary>
[Flags]
internal enum PenStyle2 : uint {

	/// <summary>
	/// Four names share zero, so a zero field means cosmetic, solid, round cap and round join at
	/// once; HasFlag on any of them is always true, so test by masking.
	/// </summary>
	PS_COSMETIC = 0U,

	PS_ENDCAP_ROUND = 0U,

	PS_JOIN_ROUND = 0U,

	PS_SOLID = 0U,

	PS_DASH = 1U,

	PS_DOT = 2U,

	PS_DASHDOT = 3U,

	PS_DASHDOTDOT = 4U,

	PS_NULL = 5U,

	PS_INSIDEFRAME = 6U,

	PS_USERSTYLE = 7U,

	PS_ALTERNATE = 8U,

	PS_ENDCAP_SQUARE = 256U,

	PS_ENDCAP_FLAT = 512U,

	PS_JOIN_BEVEL = 4096U,

	PS_JOIN_MITER = 8192U,

	PS_GEOMETRIC = 65536U,

	/// <summary>
	/// Example: 66049 is PS_GEOMETRIC | PS_ENDCAP_FLAT | PS_DASH; masking with 15 gives 1 (dash),
	/// with EndCapMask 512 (flat), with JoinMask 0 (round), with TypeMask 65536 (geometric).
	/// </summary>
	StyleMask = 15U,

	EndCapMask = 3840U,

	JoinMask = 61440U,

	TypeMask = 983040U
}
