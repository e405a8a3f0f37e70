/// <summary>
/// Smoothing modes stored as a byte, implicitly numbered 0 to 5 in declared order.
/// </summary>
internal enum SmoothingMode2 : byte
{
	SmoothingModeDefault,
	SmoothingModeHighSpeed,
	SmoothingModeHighQuality,
	SmoothingModeNone,
	SmoothingModeAntiAlias8x4,
	SmoothingModeAntiAlias8x8,
}
