/// <summary>
/// Four rendering intents with implicit values 0 to 3, plus Undefined at a value far outside that
/// range.
/// </summary>
internal enum RenderingIntent
{
	Perceptual,
	RelativeColorimetric,
	Saturation,
	AbsoluteColorimetric,
	Undefined = 1061109567,
}
