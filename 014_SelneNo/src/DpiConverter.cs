/// <summary>
/// Converts between inches and pixels at a fixed 96 pixels per inch.
/// </summary>
internal static class DpiConverter
{
	private static readonly float ScreenDpi = 96f;

	public static float InchesToPixels(float inches)
	{
		return ScreenDpi * inches;
	}

	public static float PixelsToInches(float pixels)
	{
		return pixels / ScreenDpi;
	}
}
