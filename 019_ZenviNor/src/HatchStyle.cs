/// <summary>
/// Hatch pattern codes numbered from zero, six line patterns first, then solid and dithered colour
/// fills.
/// </summary>
internal enum HatchStyle : uint {

	HS_HORIZONTAL,

	HS_VERTICAL,

	HS_FDIAGONAL,

	HS_BDIAGONAL,

	HS_CROSS,

	HS_DIAGCROSS,

	HS_SOLIDCLR,

	HS_DITHEREDCLR,

	HS_SOLIDTEXTCLR,

	HS_DITHEREDTEXTCLR,

	HS_SOLIDBKCLR,

	HS_DITHEREDBKCLR
}
