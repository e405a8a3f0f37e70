/// <summary>
/// Four intents numbered 0 to 3, plus an Undefined value well outside that range.
/// </summary>
enum RenderingIntent
{
	Perceptual,
	RelativeColorimetric,
	Saturation,
	AbsoluteColorimetric,
	Undefined = 0x3F3F3F3F,
}
